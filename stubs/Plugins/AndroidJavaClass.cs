// Stand-in for UnityEngine.AndroidJavaClass: its static fields are plain Java objects.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			object field = new AndroidJavaObject();
			return field is FieldType ? (FieldType)field : default(FieldType);
		}
	}
}
