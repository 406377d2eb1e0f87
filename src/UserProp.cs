/// <summary>
/// The user's property block from "upda" that the care robot, the money tree and the family read: robot time and
/// energy, the dog-care settings, colour leaves, the family id and post, and the tree's counters.
/// </summary>
public class UserProp
{
    /// <summary>Care-robot time left ("hcm").</summary>
    public float m_fLeftTime;
    public int m_nCareMachineEnergy;
    public int m_nTotalMachineEnergy;
    public string m_strOutUseTime;
    /// <summary>"at_3" auto care, "at_4" timed care, empty none.</summary>
    public string m_strCareType = string.Empty;
    public string m_strStartCareTime;
    public bool m_bAutoCare;
    public int m_nCareDogTime;
    public int m_nLeaf;
    public int family_id;
    /// <summary>Post in the family: 100 leader, 106 applicant, 0 none.</summary>
    public int family_post;
    public TreeData m_treeData = new TreeData();
}
