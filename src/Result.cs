/// <summary>
/// What an event or action gives. In the order of SteamWorkshopManager's resultDescriptions, and
/// saved as its number.
/// </summary>
public enum Result
{
    RandomReward, RemoveMoney, GiveMoney, GiveItem, GiveFuel, GiveWeapon, GiveArmor, AddCharacter,
    DamageShip, FixHull, GiveEnergy, RemoveEnergy, FinishConstructions, GiveExperience, FinishQuest,
    RemoveFuel, AddPositiveTrait, RemoveNegativeTrait, AddTraitSmart, AddArtifact, AddPhysicalTrait,
    AddTraitUnlucky
}
