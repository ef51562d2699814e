/// <summary>
/// MeshMaterialOptimizer
/// 各メッシュのマテリアルが同じかどうか判定し、
/// 最適化ルーチンを呼び出す。
/// </summary>
using System.Collections.Generic;
using UnityEngine;

public class MeshMaterialOptimizer : MonoBehaviour
{
	public void Start()
	{
		// The true argument includes inactive children, so disabled renderers are merged as well.
		SkinnedMeshRenderer[] skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>(true);
		MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>(true);

		foreach (SkinnedMeshRenderer renderer in skinnedMeshRenderers)
		{
			OptimizeOnEdit(renderer);
		}
		foreach (MeshRenderer renderer in meshRenderers)
		{
			OptimizeOnEdit(renderer);
		}
	}
	
	/// <summary>
	/// A SkinnedMeshRenderer takes precedence; otherwise the MeshRenderer path runs, and a null
	/// renderer there does nothing.
	/// </summary>
	public void OptimizeOnEdit(GameObject obj)
	{
		if (obj != null)
		{
			SkinnedMeshRenderer renderer = obj.GetComponent<SkinnedMeshRenderer>();
			if (renderer != null) {
				OptimizeOnEdit(renderer);
				return;
			}
			
			OptimizeOnEdit(obj.GetComponent<MeshRenderer>());
		} //非SkinnedMesh対応

	}

	public void OptimizeOnEdit(SkinnedMeshRenderer meshRenderer)
	{
		Mesh mesh = null;
		if (meshRenderer != null) {
			//メッシュ情報取得
			mesh = meshRenderer.sharedMesh;

			//メッシュに適用されているマテリアル情報取得
			Material[] materials = meshRenderer.sharedMaterials;

			// Assigned back only when materials were merged, so unchanged renderers keep their
			// original shared mesh.
			if (OptimizeOnEdit(ref mesh, ref materials)) { //マテリアルの最適化実行
				//最適化の結果をセット
				meshRenderer.sharedMaterials = materials;
				meshRenderer.sharedMesh = mesh;
			}
		}
	}
	
	public void OptimizeOnEdit(MeshRenderer meshRenderer)
	{
		MeshFilter filter = null;
		Mesh mesh = null;
		if (meshRenderer != null) {
			//メッシュ情報取得
			filter = meshRenderer.GetComponent<MeshFilter>();
			if (filter != null) {
				mesh = filter.sharedMesh;
			}
			
			//メッシュに適用されているマテリアル情報取得
			Material[] materials = meshRenderer.sharedMaterials;
			
			// Without a MeshFilter the mesh stays null, and the merge returns false before filter
			// is used.
			if (OptimizeOnEdit(ref mesh, ref materials)) { //マテリアルの最適化実行
				//最適化の結果をセット
				meshRenderer.sharedMaterials = materials;
				filter.sharedMesh = mesh;
			}
		}
	}

	/// <summary>
	/// メッシュのマテリアルに重複したマテリアルが存在しないか判定
	/// </summary>
	public bool OptimizeOnEdit(ref Mesh mesh, ref Material[] materials)
	{
		// Returns true only when it replaced mesh and materials with a merged copy; false leaves
		// both untouched.
		if (mesh == null || materials == null)
			return false;

		// マッピングされているメッシュよりも、マテリアル数が少ない場合、
		// 処理の対象外
		if (materials.Length < mesh.subMeshCount)
			return false;

		// マテリアル類の必要性を判定
		// 重複マテリアルを探し、SubMeshを組み直す必要性を判定
		List<Material> matList = new List<Material>(materials.Length);
		// Set when any material appears twice; Contains compares with the material's Equals.
		bool blnNecessity = false;

		foreach (Material mat in materials)
		{
			// すでに存在している？
			if( matList.Contains(mat) )
			{
				// 重複している場合は再マッピングが必要
				blnNecessity = true;
			}
			else
			{
				matList.Add(mat);
			}
		}
		// No duplicate materials means nothing to merge.
		if (!blnNecessity) {
			return false;
		}

		//-- Mat-Mesh 再マッピング実行 --

		// メッシュの複製
		Mesh outMesh = Object.Instantiate(mesh) as Mesh;

		// Merge: each submesh whose material already appeared has its triangles appended to the
		// first submesh using that material. With materials [A,B,A] on three submeshes, the result
		// is [A,B], submesh 0 holding triangles 0 and 2 and submesh 1 holding triangles 1.
		// Materials past subMeshCount are dropped. The mesh is changed through an instantiated
		// copy, so the shared source mesh is not modified.
		List<Material> outMatList = new List<Material>(materials.Length);
		List<int[]> subTriList = new List<int[]>(mesh.subMeshCount);

		for (int index = 0; index < mesh.subMeshCount; index++)
		{
			Material mat = materials[index];
			// Matches by reference identity, not Equals.
			int matIndex = outMatList.FindIndex( item => object.ReferenceEquals(item,mat) );
			
			if( matIndex < 0 ){
				// 重複のないマテリアルのSubMeshは書き換えの必要性なし
				outMatList.Add(mat);
				subTriList.Add( mesh.GetTriangles(index) );
			}
			else
			{
				// 重複マテリアルなので、追加マッピングをして、出力
				int[] org = subTriList[ matIndex ];
				int[] tri = mesh.GetTriangles(index);

				// Concatenated so the earlier submesh's triangles come first.
				int[] newTri = new int[ org.Length + tri.Length ];
				org.CopyTo( newTri, 0 );
				tri.CopyTo( newTri, org.Length );

				subTriList[matIndex] = newTri;
			}
		}

		// 出力メッシュ作り直し
		outMesh.subMeshCount = subTriList.Count;
		for (int index = 0; index < subTriList.Count; index++)
		{
			outMesh.SetTriangles(subTriList[index], index);
		}

		// The new arrays replace the callers' through the ref parameters.
		materials = outMatList.ToArray();
		mesh = outMesh;
		return true;
	}
}
