/// <summary>
/// An ad provider that also has an offer wall.
/// </summary>
public interface IAdOfferWallProvider
{
	void ShowOfferWall();
}
