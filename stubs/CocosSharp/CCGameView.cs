// Stand-in for CocosSharp's Xamarin.Forms host (not served by any registry): the Forms view that
// hosts a game view (made when the host shows its page), and the game view. Nothing is drawn. The
// game view's timer (Device.StartTimer) moves the actions of its scene on, so time passes only as
// the platform's main loop advances it; touches that the host injects reach its scene's listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace CocosSharp
{
    public class CocosSharpView : View
    {
        /// <summary>
        /// Raised once its page shows, with the new CCGameView as sender, as the real renderer
        /// does when it makes the native view.
        /// </summary>
        public event EventHandler ViewCreated;

        public CCGameView GameView { get; private set; }

        /// <summary>
        /// The renderer's part when the host shows the page: the native view and its game view.
        /// </summary>
        internal void CreateNativeView()
        {
            if (GameView != null)
            {
                return;
            }
            GameView = new CCGameView(Width > 0 ? (int)Width : 480, Height > 0 ? (int)Height : 800);
            Device.BeginInvokeOnMainThread(() => ViewCreated?.Invoke(GameView, EventArgs.Empty));
        }

        /// <summary>
        /// The page went away: the game view stops.
        /// </summary>
        internal void DestroyNativeView()
        {
            GameView?.End();
        }
    }

    public class CCGameView
    {
        const float FrameSeconds = 1 / 60f;

        public int ViewWidth { get; }
        public int ViewHeight { get; }
        CCScene Scene;
        bool ended;

        public CCGameView(int width, int height)
        {
            ViewWidth = width;
            ViewHeight = height;
            Device.StartTimer(TimeSpan.FromSeconds(FrameSeconds), () =>
            {
                if (!ended)
                {
                    CCActionManager.Update(this, FrameSeconds);
                }
                return !ended;
            });
        }

        public void RunWithScene(CCScene scene)
        {
            Scene = scene;
        }

        internal void End()
        {
            ended = true;
            CCActionManager.StopView(this);
        }

        public void TouchesBegan(List<CCTouch> touches) => Dispatch(touches, l => l.OnTouchesBegan);
        public void TouchesMoved(List<CCTouch> touches) => Dispatch(touches, l => l.OnTouchesMoved);
        public void TouchesEnded(List<CCTouch> touches) => Dispatch(touches, l => l.OnTouchesEnded);

        void Dispatch(List<CCTouch> touches, Func<CCEventListenerTouchAllAtOnce, Action<List<CCTouch>, CCEvent>> handler)
        {
            if (Scene == null || ended)
            {
                return;
            }
            foreach (var listener in Scene.SelfAndDescendants().SelectMany(n => n.listeners).OfType<CCEventListenerTouchAllAtOnce>().ToList())
            {
                handler(listener)?.Invoke(touches, new CCEvent());
            }
        }
    }
}
