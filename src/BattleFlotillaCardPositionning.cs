/// <summary>
/// Flotilla card positioning that adds nothing to BattleEntityCardPositionning.
/// </summary>
public class BattleFlotillaCardPositionning : BattleEntityCardPositionning
{
}
