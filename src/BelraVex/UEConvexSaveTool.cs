/*
 * Parses a convex hull blob in one pass with a BinaryReader over the bytes. When every face index
 * is in range, it hands the vertices, the faces and the flag to the UECollide. A buffer that ends
 * too early gives false instead of an exception.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Reads a convex hull file: uint32 flag, int32 vertex count, the vertices (3 floats each),
    /// int32 face count, each face an int32 index count and the vertex indices.
    /// </summary>
    public class UEConvexSaveTool
    {
        public static bool LoadCollide(byte[] data, UECollide collide)
        {
            if (data == null || collide == null)
            {
                return false;
            }
            try
            {
                BinaryReader br = new BinaryReader(new MemoryStream(data));
                uint flag = br.ReadUInt32();
                int vertexCount = br.ReadInt32();
                List<Vector3> vertices = new List<Vector3>(vertexCount);
                for (int i = 0; i < vertexCount; i++)
                {
                    vertices.Add(new Vector3(br.ReadSingle(), br.ReadSingle(), br.ReadSingle()));
                }
                int faceCount = br.ReadInt32();
                List<int[]> faces = new List<int[]>(faceCount);
                for (int i = 0; i < faceCount; i++)
                {
                    int[] face = new int[br.ReadInt32()];
                    for (int j = 0; j < face.Length; j++)
                    {
                        face[j] = br.ReadInt32();
                        // Indices are checked as they are read, and one out-of-range index returns
                        // false before the collide is touched; for example, with 4 vertices an
                        // index of 4 is rejected.
                        if (face[j] < 0 || face[j] >= vertexCount)
                        {
                            return false;
                        }
                    }
                    faces.Add(face);
                }
                // The data is applied before the size check below, so a false result from that
                // check can still leave the collide holding the parsed hull.
                collide.Info.Flag = flag;
                collide.SetData(vertices, faces);
                // The smallest closed convex hull is a tetrahedron, with 4 vertices and 4 faces.
                return vertexCount >= 4 && faceCount >= 4;
            }
            catch (EndOfStreamException)
            {
                // Reached when the data ends before all the vertices and faces its counts announce
                // have been read.
                return false;
            }
        }
    }
}
