using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the top-down camera "Camera_Minimap". Each tracked object gets a copy of an icon as its
/// child, so the minimap camera shows it where the object is.
/// </summary>
[AddComponentMenu("Truck License/Interface/Minimap")]
public class Minimap : MonoBehaviour {

	public GameObject[] icons;		//icon prefabs, indexed by the GlobalVariables.MINIMAP_ICON_ constants

	private Dictionary<GameObject, GameObject> markers = new Dictionary<GameObject, GameObject>();	//icon shown for each target

	//Show an icon on the minimap at the target
	public void AddGameObject(GameObject target, int icon){
		RemoveGameObject(target);

		GameObject marker = (GameObject)Instantiate(icons[icon], target.transform.position, icons[icon].transform.rotation);
		marker.transform.parent = target.transform;
		markers[target] = marker;
	}

	//Remove the target's icon; a target without one is left alone
	public void RemoveGameObject(GameObject target){
		GameObject marker;

		if(markers.TryGetValue(target, out marker)){
			Destroy(marker);
			markers.Remove(target);
		}
	}
}
