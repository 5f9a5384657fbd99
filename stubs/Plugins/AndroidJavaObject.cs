// Stand-in for UnityEngine.AndroidJavaObject: answers as a plain Android device's activity would.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public ReturnType Call<ReturnType>(string methodName)
		{
			object answer = methodName == "GetNativeCountryCode" ? "KR" : null;
			return answer is ReturnType ? (ReturnType)answer : default(ReturnType);
		}
	}
}
