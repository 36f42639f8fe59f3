// Stand-in for Unity's bridge to Android Java (AndroidJavaClass, AndroidJavaObject): there is no
// activity here, so a call prints the method and its arguments.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string className)
		{
			this.className = className;
		}

		public FieldType GetStatic<FieldType>(string fieldName) where FieldType : AndroidJavaObject
		{
			return (FieldType)new AndroidJavaObject(className + "." + fieldName);
		}

		public void Call(string methodName, params object[] args)
		{
			Debug.Log("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
