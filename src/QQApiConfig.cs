/// <summary>
/// Declares an empty configuration class with only a parameterless constructor.
/// </summary>
public class QQApiConfig {
    public QQApiConfig() {
    }
}
