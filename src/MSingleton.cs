/*
 * The first T to run Awake becomes the static instance, and any later copy destroys its whole
 * object; a subclass that overrides Awake must call this base.
 */
using UnityEngine;

public class MSingleton <T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {

		get { return instance;}
		set { instance = value; }
	}

	virtual public void Awake () {
		if (instance == null) {
			instance = this as T;
		} else {
			Debug.LogError ("MSingleton: Cant create another instance " + gameObject.name);
			Destroy (gameObject);
		}
	}
}
