/*
 * Relays the Treat animation event to the linked AI pawn as a message, when a pawn is set.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Game/Animation/Callback/Nurse")]
public class NurseAnimationEventCallback : AiPawnAnimationEventCallback
{
    void Treat()
    {
        if( m_aiPawn )
            m_aiPawn.SendMessage("Treat", SendMessageOptions.DontRequireReceiver);
    }
}
