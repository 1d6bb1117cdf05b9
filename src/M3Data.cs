/*
 * Component that holds one M4Data_Extension instance on a GameObject.
 */
using UnityEngine;

public class M3Data : MonoBehaviour
{
    public M4Data_Extension Data;
}
