/// <summary>
/// Item subtypes with a use of their own: gifted toothpaste and toothbrush go straight into the scene.
/// </summary>
public enum FuncType
{
    Toothpaste = 0x30700000,
    ToothBrush = 0x30800000,
}
