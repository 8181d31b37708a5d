// Stand-in for the HOTween tweening library (namespace Holoville.HOTween): To() tweens the named
// Vector3 properties of its target (a Quaternion one given as Euler angles) each frame of the
// player loop, eased, and IsTweening is true until the tween ends.
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInStrong, EaseOutBack }

	public class TweenParms
	{
		internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.Linear;

		public TweenParms Prop(string propName, object endVal)
		{
			props.Add(new KeyValuePair<string, object>(propName, endVal));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}
	}

	public static class HOTween
	{
		static List<Tween> tweens = new List<Tween>();
		static Runner runner;

		public static void To(object target, float duration, TweenParms parms)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("HOTween");
				runner = go.AddComponent<Runner>();
				Object.DontDestroyOnLoad(go);
			}
			foreach (KeyValuePair<string, object> p in parms.props) tweens.Add(new Tween(target, p.Key, (Vector3)p.Value, duration, parms.ease));
		}

		public static bool IsTweening(object target) { return tweens.Exists(t => t.target == target); }

		class Runner : MonoBehaviour
		{
			void Update() { foreach (Tween t in tweens.ToArray()) if (!t.Step(Time.deltaTime)) tweens.Remove(t); }
			void OnDestroy() { tweens.Clear(); }
		}

		class Tween
		{
			internal object target;
			PropertyInfo property;
			Vector3 from, to;
			float duration, elapsed;
			EaseType ease;
			bool euler;

			internal Tween(object target, string propName, Vector3 to, float duration, EaseType ease)
			{
				this.target = target;
				this.duration = duration;
				this.ease = ease;
				property = target.GetType().GetProperty(propName);
				euler = property.PropertyType == typeof(Quaternion);
				from = euler ? ((Quaternion)property.GetValue(target)).eulerAngles : (Vector3)property.GetValue(target);
				// Euler angles turn the short way round.
				this.to = euler ? from + new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z)) : to;
			}

			/// <summary>False once the tween has ended or its target is destroyed.</summary>
			internal bool Step(float dt)
			{
				if (target is Object o && !o) return false;
				elapsed += dt;
				float k = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
				Vector3 v = from + (to - from) * Eased(k);
				property.SetValue(target, euler ? (object)Quaternion.Euler(v) : v);
				return k < 1;
			}

			float Eased(float k)
			{
				const float s = 1.70158f;
				switch (ease)
				{
					case EaseType.EaseInStrong: return k * k * k * k * k;
					case EaseType.EaseOutBack: k -= 1; return k * k * ((s + 1) * k + s) + 1;
					default: return k;
				}
			}
		}
	}
}
