// Stand-in for UnityEngine.Graphics (Unity engine): Blit copies the (blank) picture's clear colour, nothing is drawn.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            Blit(source, dest, null, -1);
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            RenderTexture from = source as RenderTexture;
            if (dest != null && from != null)
            {
                dest.clearColor = from.clearColor;
            }
        }
    }
}
