using UnityEngine;

/// <summary>
/// The line drawn along the robot's arm.
/// </summary>
public class ArmLineRenderer : MonoBehaviour
{
    public LineRenderer MyLineRenderer { get; private set; }

    private void Awake()
    {
        MyLineRenderer = GetComponent<LineRenderer>();
    }
}
