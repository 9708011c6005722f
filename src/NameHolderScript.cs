/*
 * Tags its GameObject with an EnvObjectNames value set in the Inspector.
 */
using UnityEngine;

public class NameHolderScript : MonoBehaviour {

	public EnvObjectNames myName;
}
