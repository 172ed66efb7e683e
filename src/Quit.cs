/*
 * Quits the application when Q or Esc is held down for holdDuration seconds, or when an object
 * with Quit2 is clicked.
 */
using UnityEngine;


public class Quit : MonoBehaviour
{
 public float holdDuration = 2f;
 private float qHoldTime;
 private float escHoldTime;

 private void Update()
 {
  // 长按Q键退出游戏
  if (Input.GetKey(KeyCode.Q))
  {
   qHoldTime += Time.deltaTime;
   if (qHoldTime >= holdDuration)
   {
    ExitGame();
   }
  }
  else
  {
   // Any frame with Q up resets its timer, so the hold must be unbroken: with 2 s, releasing at
   // 1.9 s starts over; Esc keeps a separate timer.
   qHoldTime = 0f;
  }

  // 长按Esc键退出游戏
  if (Input.GetKey(KeyCode.Escape))
  {
   escHoldTime += Time.deltaTime;
   if (escHoldTime >= holdDuration)
   {
    ExitGame();
   }
  }
  else
  {
   escHoldTime = 0f;
  }
 }

 private void ExitGame()
 {
  // 结束游戏
  Application.Quit();
 }
}

public class Quit2 : MonoBehaviour
{ 
 private void OnMouseDown()
 {
  // 当游戏对象被点击时，退出游戏
  // 但需要注意，在编辑器中点击不会退出游戏
  ExitGame();
 }

 private void ExitGame()
 {
  // 结束游戏
  Application.Quit();
 }
}
