/// <summary>
/// A pursuer is a car or, in ScrAiController's else branch, a helicopter.
/// </summary>
public enum AIType
{
    car,
    helicopter,
}
