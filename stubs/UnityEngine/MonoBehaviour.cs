// Part of the Unity stand-in: MonoBehaviour, its messages (Awake, OnEnable, Start, Update, ...) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	/// <summary>The base of the game's scripts: the engine calls its messages by name.</summary>
	public class MonoBehaviour : Behaviour {
		internal bool awoken, running, started;

		internal override void Activated() {
			if (!awoken) {
				awoken = true;
				Host.behaviours.Add(this);
				Messages.Call(this, "Awake");
			}
			if (isEnabled && !running && !destroyed && gameObject.activeInHierarchy) {
				running = true;
				Messages.Call(this, "OnEnable");
			}
		}

		internal override void Deactivated() {
			if (!gameObject.activeInHierarchy) StopAllCoroutines();
			if (!running) return;
			running = false;
			Messages.Call(this, "OnDisable");
		}

		internal override void DestroyNow() {
			if (destroyed) return;
			StopAllCoroutines();
			Deactivated();
			if (awoken) Messages.Call(this, "OnDestroy");
			base.DestroyNow();
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			Host.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(IEnumerator routine) {
			foreach (Coroutine c in Host.coroutines)
				if (c.owner == this && c.root == routine) c.done = true;
		}
		public void StopCoroutine(Coroutine routine) {
			if (routine != null && routine.owner == this) routine.done = true;
		}
		public void StopAllCoroutines() {
			foreach (Coroutine c in Host.coroutines)
				if (c.owner == this) c.done = true;
		}
	}

	/// <summary>Finds and calls message methods by name: on the class and its bases, private ones included.</summary>
	static class Messages {
		static Dictionary<Type, Dictionary<string, List<MethodInfo>>> cache = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

		static List<MethodInfo> Find(Type type, string name) {
			Dictionary<string, List<MethodInfo>> byName;
			if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, List<MethodInfo>>();
			List<MethodInfo> found;
			if (byName.TryGetValue(name, out found)) return found;
			found = new List<MethodInfo>();
			for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) found.Add(m);
			return byName[name] = found;
		}

		/// <summary>A life-cycle message: a method without parameters. Start may be a coroutine.</summary>
		internal static void Call(MonoBehaviour b, string name) {
			foreach (MethodInfo m in Find(b.GetType(), name))
				if (m.GetParameters().Length == 0) {
					object r = Invoke(b, m, null);
					if (r is IEnumerator e && name == "Start") b.StartCoroutine(e);
					return;
				}
		}

		/// <summary>A sent message: the one-parameter method when a value is given, else the one without (or the other).</summary>
		internal static bool Send(MonoBehaviour b, string name, object value) {
			List<MethodInfo> ms = Find(b.GetType(), name);
			if (ms.Count == 0) return false;
			int want = value != null ? 1 : 0;
			MethodInfo m = ms.Find(x => x.GetParameters().Length == want) ?? ms[0];
			ParameterInfo[] ps = m.GetParameters();
			object arg = value;
			if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
			Invoke(b, m, ps.Length == 0 ? null : new object[] { arg });
			return true;
		}

		/// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
		static object Invoke(MonoBehaviour b, MethodInfo m, object[] args) {
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			catch (ArgumentException e) { Debug.LogError(m.Name + ": " + e.Message); }
			return null;
		}
	}

	public class YieldInstruction { }

	/// <summary>Waits this much game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine: nested enumerators run in its stack; other waits are polled once a frame.</summary>
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal bool done;
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		double until;
		int frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			root = routine;
			stack.Push(routine);
		}

		/// <summary>Ready to go on this frame: not yet stepped in it, and its wait is over.</summary>
		internal bool Ready() {
			if (done || frame == Host.frame) return false;
			if (owner.destroyed) { done = true; return false; }
			if (wait is Coroutine c) return c.done;
			if (wait is WaitForSeconds) return Host.time >= until - 1e-6;
			if (wait != null) {
				PropertyInfo p = wait.GetType().GetProperty("isDone");
				if (p != null && p.PropertyType == typeof(bool)) return (bool)p.GetValue(wait);
			}
			return true;
		}

		internal void Step() {
			frame = Host.frame;
			wait = null;
			while (!done) {
				IEnumerator e = stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { Debug.LogError(x); done = true; return; }
				if (done) return;
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator n) { stack.Push(n); continue; }
				if (y is WaitForSeconds w) until = Host.time + w.seconds;
				wait = y;
				return;
			}
		}
	}
}
