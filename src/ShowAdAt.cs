/// <summary>
/// Declares a MonoBehaviour whose Update method has an empty body.
/// </summary>
public class ShowAdAt : UnityEngine.MonoBehaviour {
	void Update () {
	}
}
