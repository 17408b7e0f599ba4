// Replacement for the iTween tweening script, written from its callers: MoveBy and ValueTo, each a
// component on its target that runs in Update on scaled time, so it stops while the target is
// inactive or Time.timeScale is 0.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInSine }

	Hashtable args;
	bool move;
	float time, elapsed, moved;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveBy(GameObject target, Vector3 amount, float time) {
		MoveBy(target, Hash("amount", amount, "time", time));
	}

	/// <summary>Moves the target by "amount" over "time", then sends "oncomplete".</summary>
	public static void MoveBy(GameObject target, Hashtable args) {
		Launch(target, args, true);
	}

	/// <summary>Sends "onupdate" with the value from "from" to "to" every frame, then "oncomplete".</summary>
	public static void ValueTo(GameObject target, Hashtable args) {
		Launch(target, args, false);
	}

	static void Launch(GameObject target, Hashtable args, bool move) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.move = move;
		tween.time = Convert.ToSingle(args["time"]);
	}

	void Update() {
		elapsed += Time.deltaTime;
		bool done = elapsed >= time - 1e-5f;
		float t = done ? 1 : elapsed / time;
		if (args["easetype"] is EaseType && (EaseType)args["easetype"] == EaseType.easeInSine) {
			t = 1 - (float)Math.Cos(t * Math.PI / 2);
		}
		if (move) {
			transform.position += (Vector3)args["amount"] * (t - moved);
			moved = t;
		} else {
			float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]);
			Send("onupdate", "onupdatetarget", done ? to : from + (to - from) * t);
		}
		if (done) {
			Destroy(this);
			Send("oncomplete", "oncompletetarget", null);
		}
	}

	void Send(string method, string target, object value) {
		if (args[method] == null) return;
		GameObject receiver = args[target] as GameObject;
		(receiver == null ? gameObject : receiver).SendMessage((string)args[method], value);
	}
}
