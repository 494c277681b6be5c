/// <summary>
/// Enemy type with no members beyond those of EnemyController.
/// </summary>
public class EnemyController_Melee : EnemyController
{
}
