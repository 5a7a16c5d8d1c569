/// <summary>
/// Adds no fields or loading of its own to DATA_CONFIG.
/// </summary>
public class QTE_CONFIG:DATA_CONFIG
{
}
