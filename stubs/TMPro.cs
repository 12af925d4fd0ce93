// Stand-in for TextMesh Pro's API, not the package: only the members that the scripts in src/ call.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }

    public class TMP_InputField : Component
    {
    }
}
