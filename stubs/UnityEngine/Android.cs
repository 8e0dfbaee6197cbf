// Stand-in for the engine's bridge to Android's Java classes: an object keeps what it is called with, and
// startActivity on the current activity records the intent as an event.
using System.Collections.Generic;

namespace UnityEngine {
	public class AndroidJavaObject {
		Dictionary<string, object[]> calls = new Dictionary<string, object[]>();
		public AndroidJavaObject(string className) {
		}
		// A static string field follows Android's naming: ACTION_SEND is android.intent.action.SEND.
		public T GetStatic<T>(string fieldName) {
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(fieldName);
			string[] part = fieldName.Split('_', 2);
			return (T)(object)("android.intent." + part[0].ToLower() + "." + part[1]);
		}
		public T Call<T>(string methodName, params object[] args) {
			calls[methodName] = args;
			return (T)(object)this;
		}
		public void Call(string methodName, params object[] args) {
			if (methodName != "startActivity")
				return;
			AndroidJavaObject intent = (AndroidJavaObject)args[0];
			Engine.events.Add("share " + intent.calls["setAction"][0] + " " + intent.calls["setType"][0] + " " + intent.calls["putExtra"][1]);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}
}
