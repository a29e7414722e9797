using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;

namespace VeldaRia {
    public enum InterpolatorType {
        Linear
    }

    /// <summary>
    /// Animates named keys of one object (see the objects' GetAnimProp) from their current values
    /// to the keyframe values, all together after Delay seconds, and raises Completed when the
    /// last one ends. Keys move with ease in and out, except a Position set to Linear.
    /// </summary>
    public class FloAnim {
        private const double EaseRatio = 0.3;

        private class Keyframe {
            public string key;
            public object value;
            public double duration;
        }

        private IEasyToAnimate target;
        private List<Keyframe> keyframes;
        private InterpolatorType? positionInterpType;
        private ClockGroup clock;
        private bool expired;
        protected float delay;

        public event EventHandler Completed;

        public float Delay {
            get { return delay; }
            set { delay = value; }
        }

        /// <summary>
        /// A null target animates nothing, and Completed is still raised after the delay.
        /// </summary>
        public FloAnim(IEasyToAnimate target) {
            this.target = target;
            InitAnimation();
        }

        /// <summary>
        /// Forgets the keyframes added so far.
        /// </summary>
        public void InitAnimation() {
            keyframes = new List<Keyframe>();
            positionInterpType = null;
        }

        /// <summary>
        /// value is the key's type (Vector3D, Point3D, Quaternion, Color) or a number; duration is
        /// in seconds. A key added twice keeps the later keyframe.
        /// </summary>
        public void AddKeyframe(string key, object value, double duration) {
            Keyframe keyframe = new Keyframe();
            keyframe.key = key;
            keyframe.value = value;
            keyframe.duration = duration;
            keyframes.Add(keyframe);
        }

        /// <summary>
        /// A key whose value does not interpolate, such as the shape type: the object takes the
        /// value when the animation starts.
        /// </summary>
        public void AddCustomKeyframe(string key, object value, float duration) {
            AddKeyframe(key, value, duration);
        }

        public void SetPositionInterpType(InterpolatorType interpType) {
            positionInterpType = interpType;
        }

        public void StartAnimation() {
            ParallelTimeline group = new ParallelTimeline();
            group.BeginTime = TimeSpan.FromSeconds(delay);
            List<DependencyProperty> props = new List<DependencyProperty>();
            if (target != null) {
                foreach (Keyframe keyframe in keyframes) {
                    AnimProp anim = target.GetAnimProp(keyframe.key, keyframe.value, keyframe.duration);
                    if (anim == null) {
                        throw new ArgumentException("No animated property " + keyframe.key + " on " + target.GetType().Name);
                    }
                    if (keyframe.key != "Position" || positionInterpType != InterpolatorType.Linear) {
                        anim.animTimeLine.AccelerationRatio = EaseRatio;
                        anim.animTimeLine.DecelerationRatio = EaseRatio;
                    }
                    group.Children.Add(anim.animTimeLine);
                    props.Add(anim.prop);
                }
            }
            expired = false;
            clock = group.CreateClock();
            clock.Completed += OnClockCompleted;
            for (int i = 0; i < props.Count; i++) {
                // An earlier animation of the key is dropped first, so even a value equal to the
                // one it holds reaches the object when this one starts.
                target.ApplyAnimationClock(props[i], null);
                target.ApplyAnimationClock(props[i], (AnimationClock)clock.Children[i]);
            }
        }

        private void OnClockCompleted(object sender, EventArgs e) {
            if (expired) return;
            expired = true;
            if (Completed != null) {
                Completed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// True once the animation has ended or been stopped.
        /// </summary>
        public bool IsExpired() {
            return expired;
        }

        /// <summary>
        /// Stops every key without raising Completed: toEnd moves them to their keyframe values
        /// (on the next frame, as WPF clocks do), otherwise they stay where they are.
        /// </summary>
        public void StopAll(bool toEnd) {
            expired = true;
            if (clock != null) {
                if (toEnd) {
                    clock.Controller.SkipToFill();
                } else {
                    clock.Controller.Stop();
                }
            }
        }
    }
}
