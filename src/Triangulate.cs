/*
 * Splits a simple polygon into triangles by ear clipping. Process orders the vertex indices
 * counter-clockwise using the sign of Area, then repeatedly asks Snip whether three consecutive
 * remaining vertices form an ear. Snip in turn uses InsideTriangle to test every other remaining
 * vertex. Each clipped ear appends three indices to the caller's result list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Triangulate
{
	
	/// <summary>
	/// This is the minimum doubled signed area for a corner to count as convex; smaller or negative
	/// values reject it as reflex or degenerate.
	/// </summary>
	static float EPSILON = 0.0000000001f;
	
	// Compute area of a contour/polygon
	public static float Area(ref List<Vector2> contour)
	{
		
		// The shoelace sum runs over every edge, starting from the last vertex back to the first.
		// For the unit square (0,0),(1,0),(1,1),(0,1) the terms are 0, 0, 1 and 1, giving 2*0.5 =
		// 1; listed clockwise, the result is -1. An empty list gives 0.
		int n = contour.Count;
		
		float A=0.0f;
		
		for(int p=n-1,q=0; q<n; p=q++)
		{
			A+= contour[p].x * contour[q].y - contour[q].x * contour[p].y;
		}
		return A*0.5f;
	}
	
   /*
     InsideTriangle decides if a point P is Inside of the triangle
     defined by A, B, C.
   */
	public static bool InsideTriangle(float Ax, float Ay,
	                                  float Bx, float By,
	                                  float Cx, float Cy,
	                                  float Px, float Py)
	{
		float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
		float cCROSSap, bCROSScp, aCROSSbp;
		
		ax = Cx - Bx;  ay = Cy - By;
		bx = Ax - Cx;  by = Ay - Cy;
		cx = Bx - Ax;  cy = By - Ay;
		apx= Px - Ax;  apy= Py - Ay;
		bpx= Px - Bx;  bpy= Py - By;
		cpx= Px - Cx;  cpy= Py - Cy;
		
		aCROSSbp = ax*bpy - ay*bpx;
		cCROSSap = cx*apy - cy*apx;
		bCROSScp = bx*cpy - by*cpx;
		
		// Each cross product is non-negative when P lies left of or on an edge of a
		// counter-clockwise triangle, so points on edges or corners count as inside.
		return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
	}
	
	/// <summary>
	/// u, v and w index into V, not contour, and n is the number of vertices still in V. Returns
	/// true when the corner at v is convex and no other remaining vertex lies inside the triangle.
	/// </summary>
	public static bool Snip(ref List<Vector2> contour,int u,int v,int w,int n,ref List<int> V)
	{
		int p;
		float Ax, Ay, Bx, By, Cx, Cy, Px, Py;
		
		Ax = contour[V[u]].x;
		Ay = contour[V[u]].y;
		
		Bx = contour[V[v]].x;
		By = contour[V[v]].y;
		
		Cx = contour[V[w]].x;
		Cy = contour[V[w]].y;
		
		if ( EPSILON > (((Bx-Ax)*(Cy-Ay)) - ((By-Ay)*(Cx-Ax))) ) return false;
		
		for (p=0;p<n;p++)
		{
			if( (p == u) || (p == v) || (p == w) ) continue;
			Px = contour[V[p]].x;
			Py = contour[V[p]].y;
			if (InsideTriangle(Ax,Ay,Bx,By,Cx,Cy,Px,Py)) return false;
		}
		
		return true;
	}
	
	public static bool Process(ref List<Vector2> contour,ref List<int>  result, out bool counterClockwise)
	{   
		/* allocate and initialize list of Vertices in polygon */
		
		counterClockwise = false;
		
		int n = contour.Count;
		// Fewer than three points returns false and leaves result untouched.
		if (n<3) return false;
		
		List<int> V = new List<int>();
		
		/* we want a counter-clockwise polygon in V */
		
		if (0.0f < Area(ref contour))
		{
			counterClockwise = true;
			for(int v=0;v<n; v++)
				V.Add(v);
		}
		else
		{
			// Clockwise input is walked in reverse so V is always counter-clockwise, which Snip's
			// convexity test needs.
			for(int v=0;v<n; v++)
				V.Add((n-1)-v);
		}
		
		int nv = n;
		// If 2*nv steps pass without clipping an ear, as with self-intersecting input, the method
		// returns false; result may already hold some triangles.
		int  count = 2*nv;   /* error detection */
		
		for(int v=nv-1; nv>2; )
		{
			if((count--)<=0) return false;
			
			// u, v and w are three consecutive positions in V, wrapping past the end to 0.
			int u = v  ; if (nv <= u) u = 0;     /* prev */
			v = u+1; if (nv <= v) v = 0;     /* new v    */
			int w = v+1; if (nv <= w) w = 0;     /* next     */
			
			if (Snip(ref contour,u,v,w,nv,ref V))
			{
				int a, b, c, s, t;
				
				a = V[u]; b = V[v]; c = V[w];
				
				// Indices are added in the reverse of V's order, and result is appended to rather
				// than cleared; a finished n-gon adds 3*(n-2) indices.
				result.Add(c);
				result.Add(b);
				result.Add(a);
				
				/* remove v from remaining polygon */
				for(s=v,t=v+1;t<nv;s++,t++) V[s] = V[t]; nv--;
				
				/* resest error detection counter */
				count = 2*nv;
			}
		}
		
		return true;
	}
	
}
