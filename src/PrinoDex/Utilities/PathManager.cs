/*
 * Defines a serializable position-and-rotation pair and an ear-clipping triangulator for polygons
 * in the XY plane; z is ignored. Edge stores its input in the static shape field, which Area and
 * Snip read, so each call replaces that shared state. Area sets the order so corners are walked
 * counter-clockwise. The loop then cuts off one ear at a time and emits three vertex indices per
 * triangle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrinoDex.Utilities
{
    [System.Serializable]
    public class SplinePoint
    {
        [SerializeField]
        public Vector3 position;
        [SerializeField]
        public Quaternion rotation;

        public SplinePoint(Vector3 _position, Quaternion _rotation)
        {
            position = _position;
            rotation = _rotation;
        }
    }

    public class Triangulate
    {
        private static Vector3[] shape;
        public static int[] Edge(Vector3[] _shape)
        {
            shape = _shape;

            List<int> indices = new List<int>();

            int n = shape.Length;

            if (n < 3)
                return indices.ToArray();

            int[] V = new int[n];

            // A positive signed area means counter-clockwise input, so V keeps the input order;
            // otherwise V is reversed. For the square (0,0),(1,0),(1,1),(0,1), Area is 1, so V is
            // 0,1,2,3.
            if (Area() > 0)
                for (int v = 0; v < n; v++)
                    V[v] = v;
            else
                for (int v = 0; v < n; v++)
                    V[v] = (n - 1) - v;

            int nv = n;
            // count limits the attempts. If 2*nv corners in a row fail Snip, the partial list is
            // returned without being reversed.
            int count = 2 * nv;

            for (int m = 0, v = nv - 1; nv > 2;)
            {
                if ((count--) <= 0)
                    return indices.ToArray();

                int u = v;
                if (nv <= u)
                    u = 0;
                v = u + 1;
                if (nv <= v)
                    v = 0;
                int w = v + 1;
                if (nv <= w)
                    w = 0;

                if (Snip(u, v, w, nv, V))
                {
                    int a, b, c, s, t;
                    a = V[u];
                    b = V[v];
                    c = V[w];

                    indices.Add(a);
                    indices.Add(b);
                    indices.Add(c);

                    m++;

                    // Removes the ear tip by shifting later entries of V down one place. The first
                    // nv-1 entries are the polygon still to be cut.
                    for (s = v, t = v + 1; t < nv; s++, t++)
                        V[s] = V[t];

                    nv--;

                    count = 2 * nv;
                }
            }

            // For the unit square the loop emits 3,0,1 and then 1,2,3; reversal returns
            // 3,2,1,1,0,3.
            indices.Reverse();
            return indices.ToArray();
        }

        static float Area()
        {
            int n = shape.Length;
            float A = 0.0f;
            for (int p = n - 1, q = 0; q < n; p = q++)
            {
                Vector3 pVal = shape[p];
                Vector3 qVal = shape[q];
                A += pVal.x * qVal.y - qVal.x * pVal.y;
            }
            return (A * 0.5f);
        }

        static bool OverlapsPoint(Vector3 A, Vector3 B, Vector3 C, Vector3 P)
        {
            float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
            float cCROSSap, bCROSScp, aCROSSbp;

            ax = C.x - B.x;
            ay = C.y - B.y;
            bx = A.x - C.x;
            by = A.y - C.y;
            cx = B.x - A.x;
            cy = B.y - A.y;
            apx = P.x - A.x;
            apy = P.y - A.y;
            bpx = P.x - B.x;
            bpy = P.y - B.y;
            cpx = P.x - C.x;
            cpy = P.y - C.y;

            aCROSSbp = ax * bpy - ay * bpx;
            cCROSSap = cx * apy - cy * apx;
            bCROSScp = bx * cpy - by * cpx;

            // P counts as inside when it lies left of or on every edge of the counter-clockwise
            // triangle, so a point lying on an edge also rules out the ear.
            return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
        }

        static bool Snip(int u, int v, int w, int n, int[] V)
        {
            Vector3 A = shape[V[u]];
            Vector3 B = shape[V[v]];
            Vector3 C = shape[V[w]];
            // Rejects clockwise or nearly straight corners; the cross product must exceed
            // Mathf.Epsilon.
            if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
                return false;
            for (int p = 0; p < n; p++)
            {
                if ((p == u) || (p == v) || (p == w))
                    continue;
                Vector3 P = shape[V[p]];
                if (OverlapsPoint(A, B, C, P))
                    return false;
            }
            return true;
        }
    }
}
