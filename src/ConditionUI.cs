/*
 * Base for the goal panels: Finish enlarges the window object, and the Make helpers add child text
 * and sprite objects placed in this panel's local space.
 */
using UnityEngine;


public class ConditionUI : MonoBehaviour {
	public GameObject window;
	
	public void Finish() {
		if (window != null) {
			window.transform.localScale = new Vector3(1.2f, 1.2f, 1);
		}
	}
	
	/// <summary>
	/// Sends the named message to every root GameObject; SendMessage reaches only the components on
	/// each root, not its children, and roots without a receiver are skipped silently.
	/// </summary>
	public static void BroadcastAll(string fun, object msg) {
		GameObject[] gos = (GameObject[])FindObjectsOfType (typeof(GameObject));
		
		foreach (GameObject go in gos) {
			if (go && go.transform.parent == null) {
				go.gameObject.SendMessage (fun, msg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public TextMesh MakeText(string strText, Vector2 pos, int size, Color c, TextAnchor anchor = TextAnchor.MiddleCenter) {
		// This text's material is copied onto each new label, so at least one TextMesh must
		// already exist in the scene.
		TextMesh _textMesh = (TextMesh)FindObjectOfType (typeof(TextMesh));
		var obj = new GameObject ();
		obj.transform.parent = transform;
		obj.transform.localPosition = (Vector3)pos;
		// A new object starts at scale 1, so labels end up at 0.1 scale.
		obj.transform.localScale = new Vector3 (obj.transform.localScale.x / 10f, obj.transform.localScale.y / 10f, 1);
		TextMesh tmp = obj.AddComponent<TextMesh> ();
		tmp.font = (Font)Resources.GetBuiltinResource(typeof(Font),"Arial.ttf");
		tmp.text = strText;
		tmp.fontSize = size;
		tmp.anchor = anchor;
		obj.GetComponent<Renderer> ().material = _textMesh.GetComponent<Renderer>().material;
		obj.GetComponent<Renderer> ().material.color = c;
			
		return tmp;
	}

	public GameObject MakeSprite(Sprite sprite, Vector2 pos) {
		var obj = new GameObject ();
		obj.transform.parent = transform;
		obj.transform.localPosition = (Vector3)pos;
		obj.transform.localScale = new Vector3 (0.3f, 0.4f,1);
		var spriteRenderr = obj.AddComponent<SpriteRenderer> ();
		
		spriteRenderr.sprite = sprite;
		return obj;
	}
}
