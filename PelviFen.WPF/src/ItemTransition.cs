/*
 * Animates one item by collecting target property values in a dictionary and turning them into
 * keyframes of an animation when Run is called. Before the animation starts, Run applies the Init
 * values directly to the item. When the animation's Completed event fires, or the transition is
 * aborted, TransitionEnd raises finished, applies the Post values and disposes the item if asked.
 * The endProcessingDone flag keeps Abort from running that end step again after the animation has
 * already completed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Media3D;

using VeldaRia;

namespace PelviFen.WPF
{
	public class ItemTransition : Transition
	{
		protected float duration;
		protected FloObj item;
		protected FloAnim anim;
		/// <summary>
		/// Set at the end of TransitionEnd; Abort checks it so finished listeners are not raised
		/// twice.
		/// </summary>
		protected bool endProcessingDone;
		
		protected bool dispose = false;
		protected InterpolatorType interpType = InterpolatorType.Linear;
		
		/// <summary>
		/// Created lazily by the Init and Post getters; null means nothing to apply, which
		/// InitializeItem and TransitionEnd test before looping.
		/// </summary>
		private Dictionary<String, Object> init = null;
		private Dictionary<String, Object> props = new Dictionary<String, Object>();
		private Dictionary<String, Object> post = null;
		
		public FloObj TheItem {
			get { return item; }
		}
		
		public FloAnim TheAnimation {
			get { return anim; }
		}
		
		public float Duration {
			get { return duration; }
			set {
				if (value < 0)
					throw new Exception("Duration must be greater than or equal to zero.");
				duration = value;
			}
		}
		
		public bool Create {
			// True only for a VisData item still flagged as new; InitializeItem clears that flag
			// on Run, so the answer changes after the transition starts.
			get { return (item is VisData) ? ((VisData)item).NewItem : false; }
		}
		
		public bool Dispose {
			get { return dispose; }
			set { dispose = value;
				// Setting true also adds an Alpha target of 0, so the item fades out before
				// TransitionEnd disposes it; setting false later leaves that Alpha entry in place.
				if (dispose) this["Alpha"] = 0;
			}
		}
		
		public InterpolatorType InterpType {
			get { return interpType; }
			set { interpType = value; }
		}
		
		public FloObj Object {
			get { return item; }
		}
		
		public ItemTransition(FloObj item) : this(item, 0, 0) {}
		public ItemTransition(FloObj item, float duration) : this(item, duration, 0) {}
		
		public ItemTransition(FloObj item, float duration, float delay) : base (delay) {
			// The item is required because the init, animation and end steps all dereference it.
			if (item == null) {
				throw new Exception ("Transition item must not be null.");
			}
			
			this.item = item;
			// Assigned through the property so a negative duration throws here as well.
			this.Duration = duration;
		}

		public override void Abort ()
		{
			base.Abort ();
			// If the animation already completed, TransitionEnd has run and nothing more happens;
			// otherwise a running animation is stopped and the end step is run directly, so
			// listeners still hear that this transition finished.
			if (!endProcessingDone) {
				if (anim != null) {
					if (!anim.IsExpired ()) {
						anim.StopAll (true);
					}
					anim = null;
				}
				TransitionEnd (this, EventArgs.Empty);
			}
		}
		
		public override void Run() {
			base.Run ();
			
			// New-item setup and Init values are applied to the item before the animation is
			// created from the props.
			InitializeItem ();
		
			FloAnim anim = CreateAnimation ();
			// The start delay is this transition's own delay plus the accumulated delay a parent
			// composite set in AssignDelays; e.g. own 0.5 and accumulated 1.0 give 1.5.
			anim.Delay = delay + accumDelay;
			anim.StartAnimation ();
			
			this.anim = anim;
		}
		
		private void TransitionEnd(object sender, EventArgs e) {
			// Listeners are told first, then Post values and disposal are applied.
			OnTransitionFinished();
			
			if (post != null) {
				foreach (KeyValuePair<String, Object> pair in post) {
					String key = pair.Key;
					Object value = pair.Value;
					// Alpha is the only key accepted here; any other key throws.
					switch (key) {				
						case "Alpha":
							(item as FloShape).Alpha = FloUtils.GetByte(value);
							break;
						default:
							throw new Exception("Unknown post property type: " + pair.Key + ", " + pair.Value.GetType());
					}
				}
			}
			
			if (dispose) {
				item.Dispose();
			}
			
			endProcessingDone = true;
		}
		
		/// <summary>
		/// The "init" dictionary is set only the properties to be initialized before an
		/// animation starts.
		/// </summary>
		public Dictionary<String, Object> Init {
			get {
				if (init == null) init = new Dictionary<String, Object> ();
				return init;
			}
		}
		
		/// <summary>
		/// The "post" dictionary is for initializing additional properties at the end of
		/// an animation.
		/// </summary>
		public Dictionary<String, Object> Post {
			get {
				if (post == null) post = new Dictionary<String, Object> ();
				return post;
			}
		}
		
		public Dictionary<String, Object> Props {
			get {
				return props;
			}
		}
		
		/// <summary>
		/// The "property" dictionary contains all of the properties of the transition.
		/// This is a best practice:  get the value of the property, then do any actions.
		/// Don't rely on this class to preprocess or postprocess the transition.
		/// </summary>
		public Object this[String name] {
			get {
				// A missing key reads as null rather than throwing, which the predicates and the
				// splitter test for.
				return props.ContainsKey(name)? props[name]: null;
			}
			set {
				// Point and vector values are checked for infinite or NaN components, through
				// Debug.Assert, so only in debug builds.
				ValidateValue(value);
				props[name] = value;
			}
		}
		
		private void ValidateValue (Object value) {
			if (value is Point3D) {
				Point3D point = (Point3D) value;
				ValidateDouble (point.X);
				ValidateDouble (point.Y);
				ValidateDouble (point.Z);
			} else if (value is Vector3D) {
				Vector3D vector = (Vector3D) value;
				ValidateDouble (vector.X);
				ValidateDouble (vector.Y);
				ValidateDouble (vector.Z);
			}
		}
		
		private void ValidateDouble (double dbl) {
			Debug.Assert (!Double.IsInfinity (dbl));
			Debug.Assert (!Double.IsNaN (dbl));
		}
		
		public bool HasProperty(String name) {
			return props.ContainsKey (name);
		}
		
		public bool Remove(String name) {
			return props.Remove (name);
		}
		
		private double ObjToDouble(Object obj) {
			// Unboxes by exact runtime type: an int or float is widened, and anything else must be
			// a boxed double or the cast throws.
			if (obj is int) {
				return (int)obj;
			} else if (obj is float) {
				return (float)obj;
			} else return (double) obj;
		}
		
		protected FloAnim CreateAnimation()
		{
			FloAnim anim = new FloAnim(item as IEasyToAnimate);
			anim.InitAnimation();			
			// Completion of this animation is what drives TransitionEnd and so the finished event.
			anim.Completed += new EventHandler (TransitionEnd);
			
			foreach (KeyValuePair<String,Object> pair in props) {
				String key = pair.Key;
				Object value = pair.Value;
				

				// Named keys map to specific channels, such as Rotation to Orientation as a
				// Quaternion; any other key is animated under its own name by the value's runtime
				// type, and an unsupported type throws before the animation is returned.
				switch (key) {
					case "Rotation":
						anim.AddKeyframe("Orientation", (Quaternion)value, duration);
						break;
					case "ZRotation":
						anim.AddKeyframe("ZRotation", ObjToDouble (value), duration);
						break;
					case "Position":
						anim.AddKeyframe("Position", (Vector3D)value, duration);
						// Interpolation type is set only when a Position keyframe is added.
						anim.SetPositionInterpType(interpType);
						break;
					case "Aspect":
						anim.AddKeyframe("Aspect", (Vector3D)value, duration);
						break;
					case "Scale":
						anim.AddKeyframe("Scale", (Vector3D)value, duration);
						break;
					case "Shape":
						anim.AddCustomKeyframe("ShapeType", (ShapeType)value, duration);
						break;
					default:
						if (value is Color) {
							anim.AddKeyframe (key, (Color)value, duration); // Color
						} else if (value is Vector3D) {
							anim.AddKeyframe (key, (Vector3D)value, duration);
						} else if (value is float) {
							anim.AddKeyframe (key, (float)value, duration);
						} else if (value is int) {
							anim.AddKeyframe (key, (int)value, duration);
						} else {
							throw new Exception("Unknown property type: " + pair.Key + ", " + pair.Value.GetType());
						}
						break;
				}
			}
			return anim;
		}
	
		protected void InitializeItem ()	
		{
			VisData item = this.item as VisData;
			
			// A new data item starts fully transparent and, if a Position target exists, already
			// at that position, so its position does not animate; clearing NewItem makes this
			// happen once.
			if (item != null && item.NewItem) {
				item.Alpha = 0;
				if (this["Position"] != null) item.Position = (Vector3D)this["Position"];
				item.NewItem = false;
			}
			
			if (init != null) {
				foreach (KeyValuePair<String, Object> pair in init) {
					String key = pair.Key;
					Object value = pair.Value;
					// Transform keys set this to false; every other init key treats the item as a
					// FloShape whose current ShapeType is then added as a target.
					bool clearShape = true;
					
					switch (key) {
					case "Rotation":
						this.item.Orientation = (Quaternion) value;
						clearShape = false;
						break;
					case "Position":
						this.item.Position = (Vector3D) value;
						clearShape = false;
						break;
					case "Aspect":
						this.item.Aspect = (Vector3D) value;
						clearShape = false;
						break;
					case "Scale":
						this.item.Scale = (Vector3D) value;
						clearShape = false;
						break;
					case "XValue":
						((FloShape)this.item).XValue = (float) value;
						break;
					case "YValue":
						((FloShape)this.item).YValue = (float) value;
						break;
					case "PieScale":
						((FloShape)this.item).PieScale = (float) value;
						break;
					case "PieAngle":
						((FloShape)this.item).PieAngle = (float) value;
						break;
					case "PieYOffset":
						((FloShape)this.item).PieYOffset = (float) value;
						break;
					case "AreaYLowerOffset":
						((FloShape)this.item).AreaYLowerOffset = (float) value;
						break;
					case "AreaYOffset":
						((FloShape)this.item).AreaYOffset = (float) value;
						break;
					case "LineYOffset":
						((FloShape)this.item).LineYOffset = (float) value;
						break;
					case "LineThickness":
						((FloShape)this.item).LineThickness = (float) value;
						break;
					case "Alpha":
						((FloShape)this.item).Alpha = FloUtils.GetByte(value);
						break;
					case "DeferNewMesh":
						((FloShape)this.item).DeferNewMesh = (bool) value;
						break;
					default:
						throw new Exception("Unknown init property type: " + pair.Key + ", " + pair.Value.GetType());
					}
					// The Shape entry makes CreateAnimation add a ShapeType keyframe; it is added
					// at most once, because later keys find it already in props.
					if (clearShape && !props.ContainsKey ("Shape")) {
						this["Shape"] = ((FloShape)this.item).ShapeType;
					}
				}
			}
		}
	}
}
