/*
 * Declares an empty public class that holds no members or values.
 */
using UnityEngine;

public class EnumConstants {
}
