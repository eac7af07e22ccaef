using UnityEngine;

//Whichever game object has this script attached, it gets invokes the given method in given class as soon as Back Button is pressed.
public class BackButtonSupport : MonoBehaviour
{
    //GameObject which holds the script in which the required method is.
    public GameObject classRefGO;
    //Script name which we derive from the methods
    public string className;
    //Method name to be called in the above script when back button is pressed.
    public string methodToCall;

    void Start() { }


	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && this.gameObject.activeSelf)
        {
            if (classRefGO == null || string.IsNullOrEmpty(className) || string.IsNullOrEmpty(methodToCall))
            {
                print(" Reference Missing!!");
                return;
            }
            
            // The component is found by type name. GetMethod with only a name finds public
            // methods, and Invoke passes no arguments, so methodToCall must be public and take no
            // parameters.
            var scriptRef = classRefGO.GetComponent(className);
            scriptRef.GetType().GetMethod(methodToCall).Invoke(scriptRef, null);
        }
	}
}
