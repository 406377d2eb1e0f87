/*
 * Empty subclass of BaseDogScript; all of its behavior is inherited.
 */
using UnityEngine;

public class BorderCollieAss : BaseDogScript {

}
