using UnityEngine;

public static class GameUtils 
{
    // 외부에서 전달 받은 renderer 의 material color 를 바꾼다
    public static void ChangeMaterialColor(ref MeshRenderer renderer, Color newColor)
    {
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        renderer.GetPropertyBlock(block);

        block.SetColor("_Color", newColor);
        renderer.SetPropertyBlock(block);
    }
}
