using System.Xml.Serialization;

/// <summary>
/// One leaderboard row: a unique id (ListView tracks rows by it), the player's name and score, and
/// the rank LoadCompetitionScores gives it from the server's order. List labels named like the
/// fields show them.
/// </summary>
public class CompetitionParticipant
{
	public string id;
	public string name;
	public int score;

	[XmlIgnore]
	public int rank;
}
