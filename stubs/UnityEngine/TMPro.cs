// Stand-in for TextMesh Pro: nothing is drawn; texts keep their string (not the engine; lets the scripts run here)
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        string m_text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
