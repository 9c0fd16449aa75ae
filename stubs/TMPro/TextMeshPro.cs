// Stand-in for TMPro.TextMeshPro (TextMesh Pro is not on this machine): a text in the world, text and colour.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
