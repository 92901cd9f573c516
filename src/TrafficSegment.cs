using System.Collections.Generic;

/// <summary>
/// The lanes of the road: x of each lane centre for the player's direction, and for oncoming
/// traffic when the road has it.
/// </summary>
public class TrafficSegment
{
    public bool hasOppositeLanes;
    public List<float> lanes = new List<float>();
    public List<float> oppositeLanes = new List<float>();
    public float laneWidth;
}
