/*
 * Tags its GameObject with a GlassType value set in the Inspector.
 */
using UnityEngine;

public class SingleGlass : MonoBehaviour
{
    public GlassType myType;
}
