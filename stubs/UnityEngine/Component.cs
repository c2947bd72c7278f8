// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag(string t) => gameObject.tag == t;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		public bool enabled
		{
			get => enabledValue;
			set { if (enabledValue != value) { enabledValue = value; Host.EnabledChanged(this); } }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enableCalled, started, pending;

		/// <summary>
		/// On an inactive object this stub returns a coroutine that never runs; Unity logs an error
		/// instead.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);
		public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal bool stopped;
		internal int resumeFrame;
		internal double resumeTime;
		internal Coroutine waitFor;
		internal bool Finished => stopped || stack.Count == 0;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
