using UnityEngine;

public class AdCamera : MonoBehaviour {
	public SimpleTouchPad touchPad;
    public GameObject target;
    public float rotationSpeed= 10;
    public float speed = 10;

    private float currentTranslation = 0;
    private Vector3 point;

    void Start()
    {
        point=target.transform.position;
        transform.LookAt(point);
    }
    
    void FixedUpdate()
    {
		var direction = touchPad.GetDirection();
        var targetTranslation = direction.y * speed;
        if (currentTranslation != targetTranslation) {
            currentTranslation = targetTranslation;
            // Turns a fixed 5 degrees about world up only on ticks where the input changes; zero
            // input does not turn.
            transform.RotateAround(point, new Vector3(0,1,0), 5 * System.Math.Sign(direction.y));
		}

	}
}
