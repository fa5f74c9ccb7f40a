// Stand-in for CocosSharp (not served by any registry): the node tree, scenes, layers and touch
// listeners. Nothing is drawn; positions, scales, colours and visibility are kept for the game to
// read back, and each node runs its actions over time (see CCAction.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace CocosSharp
{
    public class CCNode
    {
        readonly List<CCNode> children = new List<CCNode>();
        internal readonly List<CCEventListener> listeners = new List<CCEventListener>();

        public CCNode Parent { get; private set; }
        public IReadOnlyList<CCNode> Children => children;
        public int ZOrder { get; private set; }

        public CCPoint Position { get; set; }
        public float PositionX { get => Position.X; set => Position = new CCPoint(value, Position.Y); }
        public float PositionY { get => Position.Y; set => Position = new CCPoint(Position.X, value); }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        /// <summary>
        /// Sets both axes; reads ScaleX.
        /// </summary>
        public float Scale { get => ScaleX; set { ScaleX = value; ScaleY = value; } }
        public float Rotation { get; set; }
        public CCPoint AnchorPoint { get; set; }
        public bool Visible { get; set; } = true;
        public CCColor3B Color { get; set; } = CCColor3B.White;
        /// <summary>
        /// A paused node's actions wait until Resume.
        /// </summary>
        public bool Paused { get; private set; }

        public void AddChild(CCNode child, int zOrder = 0)
        {
            child.Parent = this;
            child.ZOrder = zOrder;
            // Kept in drawing order: by z-order, then by insertion.
            int i = children.FindLastIndex(c => c.ZOrder <= zOrder);
            children.Insert(i + 1, child);
        }

        public void RemoveAllChildren(bool cleanup = true)
        {
            foreach (var child in children.ToArray())
            {
                child.Parent = null;
                if (cleanup)
                {
                    child.Cleanup();
                }
            }
            children.Clear();
        }

        void Cleanup()
        {
            CCActionManager.StopAll(this);
            foreach (var child in children)
            {
                child.Cleanup();
            }
        }

        public void RunAction(CCFiniteTimeAction action)
        {
            CCActionManager.Add(this, action);
        }

        /// <summary>
        /// Runs the actions one after the other, as a sequence.
        /// </summary>
        public void RunActions(params CCFiniteTimeAction[] actions)
        {
            RunAction(new CCSequence(actions));
        }

        public void Pause()
        {
            Paused = true;
        }

        public void Resume()
        {
            Paused = false;
        }

        public void AddEventListener(CCEventListener listener)
        {
            listeners.Add(listener);
        }

        internal CCNode Root
        {
            get
            {
                var node = this;
                while (node.Parent != null)
                {
                    node = node.Parent;
                }
                return node;
            }
        }

        internal IEnumerable<CCNode> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in children.ToArray())
            {
                foreach (var node in child.SelfAndDescendants())
                {
                    yield return node;
                }
            }
        }
    }

    public class CCScene : CCNode
    {
        public CCGameView GameView { get; }

        public CCScene(CCGameView gameView)
        {
            GameView = gameView;
        }
    }

    public class CCLayer : CCNode
    {
    }

    public abstract class CCEventListener
    {
    }

    /// <summary>
    /// Gets every touch of a gesture at once; the host reports them through CCGameView.
    /// </summary>
    public class CCEventListenerTouchAllAtOnce : CCEventListener
    {
        public Action<List<CCTouch>, CCEvent> OnTouchesBegan { get; set; }
        public Action<List<CCTouch>, CCEvent> OnTouchesMoved { get; set; }
        public Action<List<CCTouch>, CCEvent> OnTouchesEnded { get; set; }
    }
}
