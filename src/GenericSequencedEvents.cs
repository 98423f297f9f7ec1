/*
 * Runs a list of timed point events in order once started through action. Each event stays current
 * until its time has elapsed, and leftover time carries into the next event. While an event is
 * current, its step is applied on every Update: LERP2 moves an object between two work objects
 * over that span, and the other types set materials, play animations, toggle objects or start
 * another sequence.
 */
using UnityEngine;


public class GenericSequencedEvents : MonoBehaviour
{

    /// <summary>
    /// STOP, or any value other than START or RESTART, only pauses; the index and elapsed time stay
    /// until the next start resets them.
    /// </summary>
    public enum Action
    {
        START,
        STOP,
        RESTART
    }

    /// <summary>
    /// WAIT has no step of its own and just holds for its time, while VOID is skipped on the frame
    /// it becomes current.
    /// </summary>
    public enum PointEventType
    {
        VOID,
        LERP2,
        SET_MATERIAL,
        SET_MATERIAL_RECURSIVE,
        WAIT,
        START_ANIMATION,
        ENABLE,
        DISABLE,
        START_OTHER_SEQUENCE
    }

    [System.Serializable]
    public class PointEvent
    {
        public PointEventType eventType;
        public Object eventObject;
        public Object[] workObjects;

        /// <summary>
        /// Seconds this event stays current before the sequence moves on; for LERP2 it is also the
        /// length of the interpolation.
        /// </summary>
        public float time;
    }

    public string comment = "type something so others might understand what this does";
    [SerializeField]
    public GenericSequencedEvents.PointEvent[] pointEvents;

    /// <summary>
    /// Seconds spent in the current event, including time carried over from the previous one.
    /// </summary>
    private float acctime = 0.0f;
    private int currentindex = 0;
    private bool running = false;

    /// <summary>
    /// START and RESTART behave the same: both rewind to the first event with zero elapsed time and
    /// resume running.
    /// </summary>
    public void action(Action action)
    {
        switch (action)
        {
            case Action.START:
            case Action.RESTART:
                acctime = 0.0f;
                currentindex = 0;
                running = true;
                break;
            default:
                running = false;
                break;
        }
    }

    /// <summary>
    /// Only checks the list and logs warnings, and it clears running, so an action(START) issued
    /// before this Start runs is undone.
    /// </summary>
    void Start()
    {
        currentindex = 0;
        acctime = 0.0f;
        running = false;
        foreach (PointEvent pe in pointEvents)
        {
            if (pe == null)
            {
                Debug.LogWarning("nulls in pointEvents, errors eminent");
            }
            else if (pe.eventType == PointEventType.LERP2)
            {
                if (pe.eventObject == null || pe.workObjects.Length < 2)
                {
                    Debug.LogWarning("lerp pointEvent needs eventObject as well as two workObjects(0=lerpfrom, 1=lerpto), errors eminent");
                }
            }
        }
    }

    /// <summary>
    /// At most one event finishes per frame, even when the frame's delta exceeds several events'
    /// times.
    /// </summary>
    void Update()
    {
        if (!running)
        {
            return;
        }
        acctime += Time.deltaTime;
        if (acctime >= pointEvents[currentindex].time)
        {
            if (pointEvents[currentindex].eventType == PointEventType.LERP2)
            {
                GameObject g = (GameObject)pointEvents[currentindex].eventObject;
                g.transform.position = Vector3ConstructorHelper(((GameObject)pointEvents[currentindex].eventObject).transform.position);
                g.transform.eulerAngles = Vector3ConstructorHelper(((GameObject)pointEvents[currentindex].eventObject).transform.eulerAngles);
            }
            // Leftover time rolls over: with time 2 and acctime 2.3, the next event starts with
            // 0.3 seconds already elapsed.
            acctime = acctime - pointEvents[currentindex].time;
            currentindex++;
        }
        // After the last event finishes, running stops and the index stays past the end until the
        // next start.
        if (currentindex >= pointEvents.Length)
        {
            running = false;
            return;
        }
        // VOID's own time never counts, and acctime is kept, so the carried-over time goes to the
        // following event.
        if (pointEvents[currentindex].eventType == PointEventType.VOID)
        {
            currentindex++;
            if (currentindex >= pointEvents.Length)
            {
                running = false;
            }
            return;
        }
        if (pointEvents[currentindex].eventType == PointEventType.LERP2)
        {
            // Progress is elapsed time over the event's time, clamped to 0..1; with time 4 and
            // acctime 1 the object sits a quarter of the way from work object 0 to work object 1.
            float lerpvalue = Mathf.Clamp(acctime / (pointEvents[currentindex].time), 0.0f, 1.0f);
            Vector3 lerpfrom, lerpto;
            lerpfrom = ((GameObject)pointEvents[currentindex].workObjects[0]).transform.position;
            lerpto = ((GameObject)pointEvents[currentindex].workObjects[1]).transform.position;
            ((GameObject)pointEvents[currentindex].eventObject).transform.position = Vector3.Lerp(lerpfrom, lerpto, lerpvalue);
            // Rotation is interpolated per Euler component, the same way as position.
            lerpfrom = ((GameObject)pointEvents[currentindex].workObjects[0]).transform.eulerAngles;
            lerpto = ((GameObject)pointEvents[currentindex].workObjects[1]).transform.eulerAngles;
            ((GameObject)pointEvents[currentindex].eventObject).transform.eulerAngles = Vector3.Lerp(lerpfrom, lerpto, lerpvalue);

        }
        if (pointEvents[currentindex].eventType == PointEventType.SET_MATERIAL || pointEvents[currentindex].eventType == PointEventType.SET_MATERIAL_RECURSIVE)
        {
            // The casts are unchecked: eventObject must be a Material and each work object a
            // GameObject, or an InvalidCastException is thrown.
            Material material = (Material)pointEvents[currentindex].eventObject;

            foreach (Object workObject in pointEvents[currentindex].workObjects)
            {
                GameObject g = (GameObject)workObject;
                setMaterial(g, material, pointEvents[currentindex].eventType == PointEventType.SET_MATERIAL_RECURSIVE);
            }
        }
        // Plays the clip held in work object 0, by name, on eventObject's Animation component,
        // stopping other clips; this repeats on each frame the event is current.
        if (pointEvents[currentindex].eventType == PointEventType.START_ANIMATION)
        {
            if (pointEvents[currentindex].workObjects[0] && pointEvents[currentindex].eventObject)
            {
                AnimationClip clip = (AnimationClip)pointEvents[currentindex].workObjects[0];
                Animation anim = ((GameObject)pointEvents[currentindex].eventObject).GetComponent<Animation>();
                anim.Play(clip.name, PlayMode.StopAll);
            }
            else
            {
                Debug.LogWarning("Could not start animation " + pointEvents[currentindex].workObjects[0] + " for " + pointEvents[currentindex].eventObject);
            }
        }

        // ENABLE and DISABLE set eventObject and every non-null work object active or inactive.
        if (pointEvents[currentindex].eventType == PointEventType.ENABLE)
        {
            if (pointEvents[currentindex].eventObject)
            {
                GameObject go = (GameObject)pointEvents[currentindex].eventObject;
                go.SetActive(true);
            }
            foreach (Object workObject in pointEvents[currentindex].workObjects)
            {
                if (workObject)
                {
                    GameObject go = (GameObject)workObject;
                    go.SetActive(true);
                }
            }
        }
        if (pointEvents[currentindex].eventType == PointEventType.DISABLE)
        {
            if (pointEvents[currentindex].eventObject)
            {
                GameObject go = (GameObject)pointEvents[currentindex].eventObject;
                go.SetActive(false);
            }
            foreach (Object workObject in pointEvents[currentindex].workObjects)
            {
                if (workObject)
                {
                    GameObject go = (GameObject)workObject;
                    go.SetActive(false);
                }
            }
        }
        // Starts the sequence component on eventObject, if it has one, which rewinds that sequence
        // to its first event.
        if (pointEvents[currentindex].eventType == PointEventType.START_OTHER_SEQUENCE)
        {
            if (pointEvents[currentindex].eventObject)
            {
                GenericSequencedEvents gse = ((GameObject)pointEvents[currentindex].eventObject).GetComponent<GenericSequencedEvents>();
                if (gse)
                {
                    gse.action(Action.START);
                }
            }
        }
    }
    Vector3 Vector3ConstructorHelper(Vector3 vector3)
    {
        return new Vector3(vector3.x, vector3.y, vector3.z);
    }
    /// <summary>
    /// Assigns mat to workObj's Renderer when it has one; with recursive set, does the same for
    /// each descendant.
    /// </summary>
    void setMaterial(GameObject workObj, Material mat, bool recursive = false)
    {
        foreach (Object obj in pointEvents[currentindex].workObjects)
        {
            if (workObj.GetComponent<Renderer>())
                workObj.GetComponent<Renderer>().material = mat;
            if (recursive)
            {
                // GetComponentInChildren<Transform> yields workObj's own Transform, and
                // enumerating a Transform visits its direct children, each of which recurses
                // further.
                foreach (Transform t in workObj.GetComponentInChildren<Transform>())
                    setMaterial(t.gameObject, mat, recursive);
            }
        }
    }
}
