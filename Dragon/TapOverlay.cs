/*
 * Turns screen touches into named presses on the shared input manager, splitting the screen into
 * left and right halves at ScreenWidth/2. A touch beginning adds "Left" or "Right" and still goes
 * on to the base handler. A touch ending adds "Flap" plus the side again and is consumed by
 * returning true. Moving, stationary and click touches pass straight to the base handler. On an
 * 800-wide screen, x = 399 counts as left and x = 400 as right.
 */
using PixelEngine;

namespace Dragon
{
        public class TapOverlay : UIElement
        {
                public override bool HandleTouch(PixTouch touch)
                {
                        switch (touch.TouchState)
                        {
                                case EPixTouchState.Began:
                                        // Left or right
                                        if (touch.Position.X < PixGame.Instance.ScreenWidth/2)
                                        {
                                                PixGameBase.InputManager.AddPressed("Left");
                                        }
                                        else
                                        {
                                                PixGameBase.InputManager.AddPressed("Right");
                                        }
                                        break;
                                case EPixTouchState.Moving:
                                        break;
                                case EPixTouchState.Stationary:
                                        break;
                                // Ending a touch always adds Flap, whichever half it lifted on.
                                case EPixTouchState.Ended:
                                        PixGameBase.InputManager.AddPressed("Flap");
                                        // Left or right
                                        if (touch.Position.X < PixGame.Instance.ScreenWidth/2)
                                        {
                                                PixGameBase.InputManager.AddPressed("Left");
                                        }
                                        else
                                        {
                                                PixGameBase.InputManager.AddPressed("Right");
                                        }
                                        return true;
                                case EPixTouchState.Click:
                                        break;
                                default:
                                        break;
                        }
                        return base.HandleTouch(touch);
                }
        }
}
