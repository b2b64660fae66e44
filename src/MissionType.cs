/// <summary>
/// The goal of an event's battle, saved as its number.
/// </summary>
public enum MissionType { KillEveryone, Survive, Rescue, DestroyObject }
