using System;
using System.Windows.Media.Animation;

namespace VeldaRia {
    /// <summary>
    /// Called with the object under the mouse and the button held (or pressed, for clicks).
    /// </summary>
    public delegate void FloMouseHandler(FloObj obj, MouseButtonFlags flags);

    public enum MouseButtonFlags {
        None,
        Left
    }

    /// <summary>
    /// What changed on a container, passed down to its children.
    /// </summary>
    [Flags]
    public enum ContainerChange {
        Alpha = 1,
        Visible = 2,
        Scale = 4,
        Camera = 8,
        Rotation = 16,
        Offset = 32,
        All = Alpha | Visible | Scale | Camera | Rotation | Offset
    }

    /// <summary>
    /// The node interface of the scene: what a container and the view ask of each child.
    /// </summary>
    public interface IFlo {
        void Dispose();
        void OnContainerChange(ContainerChange flags);
        void OnPrimaryViewChanged(FloView view);
        void OnResize();
        void ProcessMouseMove(MouseButtonFlags flags);
        void SetParentDirect(FloContainer container);
    }

    /// <summary>
    /// An object FloAnim can animate: it names the dependency property and timeline for a key.
    /// </summary>
    public interface IEasyToAnimate : IAnimatable {
        AnimProp GetAnimProp(string propName, object value, double duration);
    }
}
