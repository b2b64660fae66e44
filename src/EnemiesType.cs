/// <summary>
/// Who an event's battle is fought against, saved as its number.
/// </summary>
public enum EnemiesType { Bandits, Police, Swarm, Psi, Cyborg }
