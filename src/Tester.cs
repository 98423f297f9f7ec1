/*
 * On start, posts the assigned event node's own event, targeting this object.
 */
using UnityEngine;

public class Tester : MonoBehaviour {
    public EventNode n;
    void Start () {
        n.PostEvent(n.uniqueID,gameObject);
	}
}
