/*
 * Marks whether a usage call starts or ends firing; GrapplingHook acts only on BeginFire.
 */
namespace ItemLogic.Interface.EventArguments
{
    public enum FireingState
    {
        BeginFire,
        EndFire
    }
}
