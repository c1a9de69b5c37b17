// Stand-in for the Android device behind UnityEngine's AndroidJavaClass and AndroidJavaObject: an
// object remembers its class name, constructor arguments and the calls made on it, and the
// activity's startActivity reports the intent it got.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		public string class_name;
		public object[] args;
		public List<string> calls = new List<string> ();

		public AndroidJavaObject (string className, params object[] args) {
			class_name = className;
			this.args = args;
		}

		/// <summary>
		/// A string field gives its own name; any other field, such as the current activity, a new object.
		/// </summary>
		public FieldType GetStatic<FieldType> (string fieldName) {
			return (FieldType) (typeof (FieldType) == typeof (string) ? fieldName : (object) new AndroidJavaObject (fieldName));
		}

		public void Call (string methodName, params object[] args) {
			calls.Add (methodName + "(" + string.Join (", ", args) + ")");
			if (methodName == "startActivity") {
				Debug.Log ("startActivity " + args[0]);
			}
		}

		public ReturnType Call<ReturnType> (string methodName, params object[] args) {
			Call (methodName, args);
			return (ReturnType) (object) this;
		}

		public void Dispose () {}

		public override string ToString () => class_name + "(" + string.Join (", ", args) + ")" + string.Concat (calls.Select (c => "." + c));
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base (className) {}
	}
}
