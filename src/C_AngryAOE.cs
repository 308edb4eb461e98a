using UnityEngine;

public class C_AngryAOE : MonoBehaviour
{
    private void Start()
    {
        // Start runs before the first Update, so the parent's C_AngryActions is cached before
        // Update reads it; a parent without one leaves this null.
        this.m_pC_AngryActions = this.transform.parent.GetComponent<C_AngryActions>();
        this.m_Rot = 0f;
    }

    private void Update()
    {
        float scale = 0f;
        // Full size only while at the target location and m_UsingSkill is 3 through 8; otherwise
        // scale stays 0, collapsing X and Z.
        if (this.m_pC_AngryActions.m_AtTargetLocation == 1 && this.m_pC_AngryActions.m_UsingSkill >= 3 && this.m_pC_AngryActions.m_UsingSkill <= 8)
        {
            scale = 3f;
            // The spin angle accumulates across activations and is never reset.
            this.m_Rot += 10f * Time.deltaTime;
        }
        this.transform.localScale = new Vector3(scale, 1f, scale);
        this.transform.eulerAngles = new Vector3(0f, this.m_Rot, 0f);
    }

    private C_AngryActions m_pC_AngryActions;

    private float m_Rot;
}
