// Stand-in for RootMotion PuppetMaster (RootMotion.Dynamics): the ragdoll controller component, with no behaviour.
using UnityEngine;

namespace RootMotion.Dynamics
{
    public class PuppetMaster : MonoBehaviour { }
}
