/// <summary>
/// Attackers chase and relocate; Defenders fire from where they stand.
/// </summary>
public enum Enemy_Type
{
    Attacker,
    Defender
}
