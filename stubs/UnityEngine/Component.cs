// Stand-in for Unity's Component, Behaviour and MonoBehaviour (coroutines, Invoke), plus their small enums and attribute.
using System;
using System.Collections;

namespace UnityEngine
{
	public enum SendMessageOptions { DontRequireReceiver = 1 }

	public enum Space { World = 0, Self = 1 }

	// Has no effect here: builders add what the scripts need.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	public class Component : Object
	{
		// Engine bookkeeping (not copied by Instantiate).
		internal GameObject go;
		internal bool awoken, enabledCalled, started;

		public GameObject gameObject {
			get { return go; }
		}

		public Transform transform {
			get { return go == null ? null : go.transform; }
		}

		public string tag {
			get { return go.tag; }
			set { go.tag = value; }
		}

		public override string name {
			get { return go == null ? base.name : go.name; }
			set { if (go == null) base.name = value; else go.name = value; }
		}

		public T GetComponent<T>() {
			return go.GetComponent<T>();
		}

		public Component GetComponent(Type type) {
			return go.GetComponent(type);
		}

		public void SendMessage(string methodName, object value) {
			Engine.SendToObject(go, methodName, new object[] { value });
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			Engine.SendToObject(go, methodName, new object[] { value });
		}

		// Instantiate copied the fields of source into this clone; a stand-in can deep-copy its own collections here.
		protected internal virtual void OnCloned(Component source) { }
	}

	public class Behaviour : Component
	{
		internal bool enabledSelf = true;

		// Toggling calls OnEnable/OnDisable when the object is active.
		public bool enabled {
			get { return enabledSelf; }
			set {
				if (enabledSelf == value) return;
				enabledSelf = value;
				Engine.Refresh(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public MonoBehaviour() { }

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartRoutine(this, routine);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) {
			return Engine.StartRoutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName) {
			return Engine.StartRoutine(this, Engine.CallRoutine(this, methodName, new object[0]));
		}

		public Coroutine StartCoroutine(string methodName, object value) {
			return Engine.StartRoutine(this, Engine.CallRoutine(this, methodName, new object[] { value }));
		}

		public void Invoke(string methodName, float time) {
			Engine.AddInvoke(this, methodName, time, -1);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}
	}
}
