using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The competition leaderboard as the server sends it:
/// &lt;participants&gt;&lt;participant&gt;&lt;id/&gt;&lt;name/&gt;&lt;score/&gt;&lt;/participant&gt;...&lt;/participants&gt;,
/// best first.
/// </summary>
[XmlRoot("participants")]
public class CompetitionParticipantCollection
{
	[XmlElement("participant")]
	public List<CompetitionParticipant> participants = new List<CompetitionParticipant>();
}
