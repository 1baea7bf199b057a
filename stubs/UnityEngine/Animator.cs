// Stand-in for the Unity engine (not Unity itself): an Animator with no controller asset. It keeps
// its parameters, and each parameter change (or activation) starts a state of a short fixed length.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public float length, normalizedTime;
	}

	public class Animator : Behaviour
	{
		/// <summary>Simulated seconds a state lasts.</summary>
		public const float StateLength = 0.25f;
		static readonly Dictionary<string, int> hashes = new Dictionary<string, int>();
		static readonly List<string> names = new List<string>();

		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		readonly HashSet<int> triggers = new HashSet<int>();
		double stateStart = double.NegativeInfinity;

		public static int StringToHash(string name)
		{
			if (!hashes.TryGetValue(name, out var hash))
			{
				hashes[name] = hash = names.Count;
				names.Add(name);
			}
			return hash;
		}

		/// <summary>The parameters that are set: triggers, true bools, non-zero numbers.</summary>
		public IEnumerable<string> SetParameters
		{
			get
			{
				foreach (var pair in parameters)
				{
					if (pair.Value is bool set) { if (set) yield return names[pair.Key]; }
					else if (pair.Value is float number) { if (number != 0) yield return $"{names[pair.Key]}={number:0.##}"; }
					else if ((int)pair.Value != 0) yield return $"{names[pair.Key]}={pair.Value}";
				}
			}
		}

		void Set(int id, object value)
		{
			parameters[id] = value;
			stateStart = Time.now;
		}

		/// <summary>A trigger starts a new state, which replaces the triggers set before it.</summary>
		public void SetTrigger(int id)
		{
			foreach (var trigger in triggers) parameters.Remove(trigger);
			triggers.Add(id);
			Set(id, true);
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { parameters.Remove(id); }
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void SetBool(int id, bool value) { Set(id, value); }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public bool GetBool(string name) { return parameters.TryGetValue(StringToHash(name), out var value) && value is bool set && set; }
		public void SetFloat(string name, float value) { Set(StringToHash(name), value); }
		public float GetFloat(string name) { return parameters.TryGetValue(StringToHash(name), out var value) && value is float number ? number : 0; }
		public void SetInteger(int id, int value) { Set(id, value); }
		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public int GetInteger(string name) { return parameters.TryGetValue(StringToHash(name), out var value) && value is int number ? number : 0; }

		public bool IsInTransition(int layerIndex) { return false; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { length = StateLength, normalizedTime = (float)((Time.now - stateStart) / StateLength) };
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return GetCurrentAnimatorStateInfo(layerIndex); }

		void OnEnable() { stateStart = Time.now; }
	}
}
