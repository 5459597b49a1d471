using UnityEngine;

public class DragMouseOrbit : MonoBehaviour {
	
	public float _sensitivity;
	
	//location of the mouse in the previous frame
	private Vector3 _mouseReference;        
	
	//dist that the mouse has moved since the last frame
	private Vector3 _mouseOffset;
	
	//the amount that we want to rotate the model 
	//(in most cases it wont be held static)
	private Vector3 _rotation;
	
	//any = the mouse should move the model
	private bool _isRotating;
	
	public float minCameraLimit;
	public Transform cam;
	public Vector3 originalPos;
	public Quaternion originalRot;
	bool reset;
	public float smoothing = 10.0f;

	void Start()
	{
		_rotation = Vector3.zero;
		
	}

	void Update ()
	{
		
		if (Input.GetMouseButtonDown(0))
		{
			if(GameConstants.constants.currentScene == GameConstants.Scenes.CAR_SELECT) {
				_isRotating = true;
			}
			
			_mouseReference = Input.mousePosition;
		}
		
		if (_isRotating)
		{
			_mouseOffset = (Input.mousePosition - _mouseReference);
			
			// apply rotation
			_rotation.y = _mouseOffset.x * _sensitivity;
			_rotation.x = -_mouseOffset.y * _sensitivity;
			
			
			Vector3 currentRotation = transform.eulerAngles;
			// A pitch just below zero reads as nearly 360; as a negative angle it clamps to 0.
			if (currentRotation.x > 180) currentRotation.x -= 360;
			Vector3 newRotation = currentRotation;
			newRotation += _rotation;
			newRotation.x = Mathf.Clamp(newRotation.x, 0,30);
			
			
			transform.eulerAngles = Vector3.Lerp(currentRotation, newRotation, smoothing * Time.deltaTime);
			
			_mouseReference = Input.mousePosition;
			
			
			
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			_isRotating = false;
		}
	}
	
	void OnMouseDown()
	{
		_isRotating = true;
		
		// save mouse location @ start of the rotation
		_mouseReference = Input.mousePosition;
	}
	
	void OnMouseUp()
	{
		_isRotating = false;
	}
	
	public void ResetCam()
	{
		reset  =true;
		
		Invoke("Back",1.1f);
		
		
		
	}
	
	void Back()
	{
		
		Application.LoadLevel(1);
		
	}
	
}
