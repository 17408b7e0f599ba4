// Stand-in for the 2D Toolkit sprite kit (tk2d), which is not here: it draws nothing and only keeps
// the sprite name, colour and text that the game sets, for the host to show.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = new Color(1, 1, 1, 1);
	public string spriteName;

	public void SetSprite(string name) {
		spriteName = name;
	}
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dSlicedSprite : tk2dBaseSprite {
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = new Color(1, 1, 1, 1);
}
