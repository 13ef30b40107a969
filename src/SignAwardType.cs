// Kind of a day's sign-in reward.
public enum SignAwardType
{
    Money,
    Diamond,
    Box
}
