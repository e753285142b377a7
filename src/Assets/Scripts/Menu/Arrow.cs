/*
 * Moves a pointer up and down a menu with W and S and presses the chosen option's Button with
 * Return. ChangePosition takes an offset, not an index, and wraps around at both ends. Awake calls
 * it with 0 so the pointer lines up with the first option.
 */
using UnityEngine;
using UnityEngine.UI;

public class Arrow : MonoBehaviour
{
    [SerializeField]
    private RectTransform[] option;
    private RectTransform rect;

    private int currentPosition;

    private void Awake()
    {
        rect = GetComponent<RectTransform>(); // get current position
        currentPosition = 0; // default, at 0
        ChangePosition(currentPosition);
    }

    private void Update()
    {
        // can move only on one axis
        if (Input.GetKeyDown(KeyCode.W))
            ChangePosition(-1);
        if (Input.GetKeyDown(KeyCode.S))
            ChangePosition(1);

        if (Input.GetKeyDown(KeyCode.Return))
            Interact();
    }

    private void Interact()
    {
        // Acts like a click on the option, so each option needs a Button component.
        option[currentPosition].GetComponent<Button>().onClick.Invoke();
    }

    private void ChangePosition(int position)
    {
        currentPosition += position;

        // choice mechanics
        if (currentPosition < 0)
            currentPosition = option.Length - 1;
        else if (currentPosition > option.Length - 1)
            currentPosition = 0;

        // Only the y value follows the option, so the pointer keeps its own x.
        rect.position = new Vector3(rect.position.x, option[currentPosition].position.y, 0f); // change position
    }
}
