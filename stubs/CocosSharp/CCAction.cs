// Stand-in for CocosSharp (not served by any registry): actions. Each changes its node over its
// duration; time passes only when a CCGameView's timer ticks (see CCGameView.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace CocosSharp
{
    public abstract class CCFiniteTimeAction
    {
        public float Duration { get; protected set; }
        protected CCNode Target { get; private set; }
        /// <summary>
        /// This stub keeps a run's target and elapsed time on the action object itself, so one
        /// action instance run on two nodes at once shares that progress. CocosSharp keeps each
        /// run's progress in a separate action state object.
        /// </summary>
        float elapsed;

        internal virtual void Start(CCNode target)
        {
            Target = target;
            elapsed = 0;
        }

        /// <summary>
        /// Moves the action on by dt seconds; true once it has ended.
        /// </summary>
        internal virtual bool Step(float dt)
        {
            elapsed += dt;
            Update(Duration <= 0 ? 1 : Math.Min(1, elapsed / Duration));
            return elapsed >= Duration;
        }

        /// <summary>
        /// Applies the state at t, from 0 (start) to 1 (end).
        /// </summary>
        protected virtual void Update(float t)
        {
        }
    }

    public class CCMoveTo : CCFiniteTimeAction
    {
        readonly CCPoint end;
        CCPoint start;

        public CCMoveTo(float duration, CCPoint position)
        {
            Duration = duration;
            end = position;
        }

        internal override void Start(CCNode target)
        {
            base.Start(target);
            start = target.Position;
        }

        protected override void Update(float t)
        {
            Target.Position = start + (end - start) * t;
        }
    }

    public class CCMoveBy : CCFiniteTimeAction
    {
        readonly CCPoint delta;
        CCPoint start;

        public CCMoveBy(float duration, CCPoint delta)
        {
            Duration = duration;
            this.delta = delta;
        }

        internal override void Start(CCNode target)
        {
            base.Start(target);
            start = target.Position;
        }

        protected override void Update(float t)
        {
            Target.Position = start + delta * t;
        }
    }

    public class CCCallFuncN : CCFiniteTimeAction
    {
        readonly Action<CCNode> func;

        public CCCallFuncN(Action<CCNode> func)
        {
            this.func = func;
        }

        protected override void Update(float t)
        {
            func(Target);
        }
    }

    public class CCAnimation
    {
        public List<CCSpriteFrame> Frames { get; }
        public float DelayPerUnit { get; }

        public CCAnimation(List<CCSpriteFrame> frames, float delay)
        {
            Frames = frames;
            DelayPerUnit = delay;
        }
    }

    /// <summary>
    /// Shows the animation's frames on its sprite, one after the other.
    /// </summary>
    public class CCAnimate : CCFiniteTimeAction
    {
        readonly CCAnimation animation;

        public CCAnimate(CCAnimation animation)
        {
            this.animation = animation;
            Duration = animation.Frames.Count * animation.DelayPerUnit;
        }

        protected override void Update(float t)
        {
            int count = animation.Frames.Count;
            if (count > 0 && Target is CCSprite sprite)
            {
                sprite.SpriteFrame = animation.Frames[Math.Min(count - 1, (int)(t * count))];
            }
        }
    }

    public class CCRepeat : CCFiniteTimeAction
    {
        readonly CCFiniteTimeAction inner;
        readonly uint times;
        uint done;

        public CCRepeat(CCFiniteTimeAction action, uint times)
        {
            inner = action;
            this.times = times;
            Duration = action.Duration * times;
        }

        internal override void Start(CCNode target)
        {
            base.Start(target);
            done = 0;
            inner.Start(target);
        }

        internal override bool Step(float dt)
        {
            if (done >= times)
            {
                return true;
            }
            if (inner.Step(dt) && ++done < times)
            {
                inner.Start(Target);
            }
            return done >= times;
        }
    }

    /// <summary>
    /// Runs its steps in order, each starting when the one before it ends.
    /// </summary>
    public class CCSequence : CCFiniteTimeAction
    {
        readonly CCFiniteTimeAction[] actions;
        int index;

        public CCSequence(params CCFiniteTimeAction[] actions)
        {
            this.actions = actions;
            Duration = actions.Sum(a => a.Duration);
        }

        internal override void Start(CCNode target)
        {
            base.Start(target);
            index = 0;
            if (actions.Length > 0)
            {
                actions[0].Start(target);
            }
        }

        internal override bool Step(float dt)
        {
            while (index < actions.Length && actions[index].Step(dt))
            {
                // A step that ends hands over at once; instant steps (callbacks) run in the same tick.
                dt = 0;
                if (++index < actions.Length)
                {
                    actions[index].Start(Target);
                }
            }
            return index >= actions.Length;
        }
    }

    /// <summary>
    /// The running actions of every node. A node's actions advance while it is not paused and it
    /// stands in the scene of a live game view.
    /// </summary>
    internal static class CCActionManager
    {
        class Running
        {
            public CCNode Target;
            public CCFiniteTimeAction Action;
            public bool Started;
        }

        static readonly List<Running> running = new List<Running>();

        internal static void Add(CCNode target, CCFiniteTimeAction action)
        {
            running.Add(new Running { Target = target, Action = action });
        }

        internal static void StopAll(CCNode target)
        {
            running.RemoveAll(r => r.Target == target);
        }

        internal static void Update(CCGameView view, float dt)
        {
            foreach (var r in running.ToArray())
            {
                if (r.Target.Paused || !running.Contains(r) || !(r.Target.Root is CCScene scene) || scene.GameView != view)
                {
                    continue;
                }
                if (!r.Started)
                {
                    r.Started = true;
                    r.Action.Start(r.Target);
                }
                if (r.Action.Step(dt))
                {
                    running.Remove(r);
                }
            }
        }

        internal static void StopView(CCGameView view)
        {
            running.RemoveAll(r => r.Target.Root is CCScene scene && scene.GameView == view);
        }
    }
}
