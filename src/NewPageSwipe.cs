/*
 * Keeps this object's height within limits tied to the current comic waypoint. Start finds the
 * "Comic Input Handler" object by name. WaypointCheck reads that object's current waypoint from
 * NewComicInputHandler and stores a lower bound 3.5 units above it. Clamp keeps y between that
 * bound and TopClampPosition.y and sets WaypointLock when y sits within 0.1 of the lower bound, so
 * WaypointCheck must run before Clamp gives meaningful limits.
 */
using UnityEngine;

public class NewPageSwipe : MonoBehaviour
{
            private bool MouseDown;
            public bool Swiping;
            private bool MenuActive;
            private Vector3 OldPosition;
            private Vector3 NewPosition;
            
           private Vector3 screenPoint;
            
         
            private Vector3 curScreenPoint;
            private Vector3 offset;
            
            
            // Clamping and speed things
            public float TopSpeed;
            public float StopSpeed;
            
            
            private Vector3 _Velocity;
            public float _time;
            
            private float swipeValueY;
            
            
            public Camera Cam;
            public GameObject CamHolder;
            
            private GameObject ComicInputHandler;
            
            private ComicWaypoint CurrentWaypoint;
            public ComicWaypoint newLockPoint;
     
            
            /// <summary>
            /// WaypointCheck sets both x and y; Clamp reads only y, as the lowest allowed height.
            /// </summary>
            public Vector2 WaypointClamp;
            /// <summary>
            /// Only y is read, as the highest allowed height.
            /// </summary>
            public Vector2 TopClampPosition;
            
            
            public bool WaypointLock;
            
            private GameObject Menu;

            public bool IsSwiping;
            public Vector3 startedSwipePoint = Vector3.zero;
            
            
            private void Awake()
            {

                Menu = GameObject.FindGameObjectWithTag("Menu");
                
                // Requires CamHolder to carry a Rigidbody; gives it a uniform inertia tensor of
                // (1, 1, 1).
                CamHolder.GetComponent<Rigidbody>().inertiaTensor = new Vector3(1f, 1f, 1f);
                
            }
            
            private void Start()
            {
            	// Found by exact name, so WaypointCheck needs an object with this name that
            	// carries NewComicInputHandler.
            	ComicInputHandler = GameObject.Find("Comic Input Handler");
            }
            
            private void Update()
            {
            }

            public void WaypointCheck()
            {
            	CurrentWaypoint = ComicInputHandler.GetComponent<NewComicInputHandler>().CurrentWaypoint;

                if(CurrentWaypoint == null)
                {
                	Debug.Log("Current WAypoint is null!");
                	return;
                }

                        if(newLockPoint == CurrentWaypoint)
                        {
                            // Uses the same 3.5 offset that NewComicInputHandler places the camera
                            // above a waypoint, applied to y and also to x. Example: a waypoint at
                            // (2, 10) gives a clamp of (5.5, 13.5).
                            WaypointClamp = new Vector2(newLockPoint.transform.position.x +3.5f, newLockPoint.transform.position.y + 3.5f);
                        }
                        else
                        {

                            WaypointClamp = new Vector2(CurrentWaypoint.transform.position.x +3.5f, CurrentWaypoint.transform.position.y + 3.5f);
                        }
            }
            
            public void Clamp()
            {
                    // Clamp the TopClampPosition
                    if(gameObject.transform.position.y > TopClampPosition.y)
                    {
                        // The top bound is applied first and the lower bound second, so if
                        // WaypointClamp.y is above TopClampPosition.y the lower bound wins. Only y
                        // changes; x and z are kept.
                        gameObject.transform.position = new Vector3(transform.position.x, TopClampPosition.y, transform.position.z);
                    }
                    

                    if(gameObject.transform.position.y < WaypointClamp.y)
                    {
                        gameObject.transform.position = new Vector3(transform.position.x, WaypointClamp.y, transform.position.z);
                    }
                
                
                // Lock
                float PageY = Mathf.Abs(gameObject.transform.position.y - WaypointClamp.y);
                
                // Example: with a clamp y of 13.5, a position of 13.55 is 0.05 away and sets
                // WaypointLock; at 13.7 it is cleared.
                if(PageY <= 0.1f)
                {
                    
                    WaypointLock = true;
                }
                else
                {
                    WaypointLock = false;
                }
            }
}
