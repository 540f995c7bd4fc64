/*
 * Holds the stations, the current one and the dragging component.
 */
using UnityEngine;

public class StationManager : MonoBehaviour
{
    public Station[] stations;
    public Station station;
    public StationDragging stationDragging;
}
