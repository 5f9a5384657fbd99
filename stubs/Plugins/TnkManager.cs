// Stand-in for the Tnk offerwall plugin's manager: does nothing.
using UnityEngine;

public class TnkManager : MonoBehaviour
{
	public void RetryConnect()
	{
	}
}
