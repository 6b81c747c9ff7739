/// <summary>
/// The other-games page; its store buttons call OtherGamesState.
/// </summary>
public class OtherGamesView : GUIView
{
}
