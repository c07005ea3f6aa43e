using UnityEngine;

namespace Procedures_Bribezo
{
    public static class Print
    {
        public static void EditorLog(string message, bool spaming, string scriptName)
        {
#if UNITY_EDITOR
            if (!spaming) return;
            Debug.Log(message + " script: " + scriptName);
#endif
        }
        //Function Editor debug
    }
}
