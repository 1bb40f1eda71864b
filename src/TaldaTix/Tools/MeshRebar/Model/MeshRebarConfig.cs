/*
 * Mesh rebar host kinds and ways to pick the major bar direction.
 */
namespace TaldaTix.Tools.MeshRebar.Model;

public enum MeshRebarKind { Floor, Wall }
public enum MeshMajorDirection { LongestEdge, ProjectX, ProjectY }
