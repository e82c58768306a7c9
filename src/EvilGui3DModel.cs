/*
 * Wraps a given GameObject as a GUI component. create builds a host object, registers it under an
 * optional parent and lays it out with zero width and height. setModel then parents the model to
 * that host at a vertical offset. Clicks are not gathered for it.
 */
using UnityEngine;

public class EvilGui3DModel : EvilGuiComponent {
	public GameObject gmo;
	protected float zdisplacement;

	public GameObject objectModel;

	public static EvilGui3DModel create(string name, GameObject obj, float x, float y, float zdisplacement) {
		return create(name, obj, x, y, zdisplacement, null, Align.Top, Align.Left);
	}

	public static EvilGui3DModel create(string name, GameObject obj, float x, float y, float zdisplacement, EvilGuiComponent parentComponent) {
		return create(name, obj, x, y, zdisplacement, parentComponent, Align.Top, Align.Left);
	}

	/// <summary>
	/// zdisplacement is stored before setModel runs, because setModel reads it to place the model.
	/// </summary>
	public static EvilGui3DModel create(string name, GameObject obj, float x, float y, float _zdisplacement, EvilGuiComponent parentComponent, Align verticalAlign, Align horizontalAlign) {
		EvilGui evilGuiSystem = EvilGui.instance();
		GameObject newComponent = new GameObject();
		EvilGui3DModel newScript = newComponent.AddComponent("EvilGui3DModel") as EvilGui3DModel;
		newScript.zdisplacement = _zdisplacement;
		newScript.setName(name);
		newScript.attachTransform = newScript.transform;
		newScript.register(parentComponent);

		newScript.InitGui(x, y, 0, 0, verticalAlign, horizontalAlign);
		newScript.evilgui = evilGuiSystem;
		newScript.gatherClicks = false;
		newScript.setModel(obj);
		newScript.attachTransform.Rotate(0.0f, 0.0f, 0.0f);

		return newScript;
	}

	/// <summary>
	/// Destroys the previously held model, so each holder keeps at most one, and model must be
	/// non-null because its transform is used. With zdisplacement 2 the model sits at local (0, 2,
	/// 0).
	/// </summary>
	public void setModel(GameObject model) {
		if (gmo != null) {
			Destroy(gmo);
		}
		gmo = model;
		gmo.transform.parent = transform;
		gmo.transform.localPosition = new Vector3(0.0f, zdisplacement, 0.0f);
		objectModel = gmo;
		refresh();
	}

	// Use this for initialization
	void Start() {
	}

	public override void onUpdate() {
	}

	public override void onComponentChange() {
	}
}
