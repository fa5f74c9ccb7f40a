using CocosSharp;
using System.Collections.Generic;

namespace HexWar_N2.Shared
{
    /// <summary>
    /// The map's layer: holds the map node that the container scales and moves, and turns touches
    /// into pans, zooms and taps.
    /// </summary>
    public class GameLayer : CCLayer
    {
        public static GameLayer Instance;
        public GamePage gamePage;
        public CCNode mapNode;
        /// <summary>
        /// A touch that moved is a pan or a zoom, not a tap.
        /// </summary>
        private bool isMoved;

        public GameLayer(GamePage gamePage)
        {
            Instance = this;
            this.gamePage = gamePage;
            mapNode = new CCNode();
            AddChild(mapNode);

            AddEventListener(new CCEventListenerTouchAllAtOnce
            {
                OnTouchesBegan = (touches, touchEvent) => isMoved = false,
                OnTouchesMoved = (touches, touchEvent) =>
                {
                    isMoved = true;
                    gamePage.myHexGame.CanvasGame.OnTouchMoved(touches, touchEvent);
                },
                OnTouchesEnded = (touches, touchEvent) =>
                {
                    if (!isMoved)
                    {
                        gamePage.OnTap(touches, touchEvent);
                    }
                }
            });
        }

        /// <summary>
        /// Every action under the layer waits until MyResume.
        /// </summary>
        public void MyPause()
        {
            SetPaused(this, true);
        }

        public void MyResume()
        {
            SetPaused(this, false);
        }

        private static void SetPaused(CCNode node, bool isPaused)
        {
            if (isPaused)
            {
                node.Pause();
            }
            else
            {
                node.Resume();
            }
            foreach (var child in node.Children)
            {
                SetPaused(child, isPaused);
            }
        }
    }
}
