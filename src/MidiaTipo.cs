/// <summary>
/// Names two media kinds: MUSICA as 0 and VIDEO as 1.
/// </summary>
public enum MidiaTipo
{
    MUSICA = 0,
    VIDEO = 1,
}
