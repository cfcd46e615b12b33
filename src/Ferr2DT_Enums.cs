/// <summary>
/// Contains enumerations used by the Ferr2DT script. <b>This is not a script
/// you can add to anything, this just defines enumerations for other scripts.</b>
/// </summary>

public enum Ferr2DT_ColorType {
	/// <summary>
	/// Primary colors are one solid color. Unaffected by the GradientProvider.
	/// </summary>
	SolidColor,
	/// <summary>
	/// Gradients are defined by an easily extended plugin format. By default,
	/// one is provided that allows you to easily create circular, elliptical,
	/// or radial gradients out of the box. See Ferr2D_IGradientProvider for more.
	/// </summary>
	Gradient,
	/// <summary>
	/// This uses a special version of the distance gradient. It is color gradient
	/// based on the distance between geometry. By default the Gradient is black
	/// and white, simulating distance lighting. Note that these are not lights
	/// at all. No lighting information is given to display the gradient, so shaders
	/// will not work unless they're unlit. Also note this gradient is color
	/// globally across all connected geometry. The gradient will generate across
	/// all of your DT-Edits, the size of the overall bounding box.
	/// </summary>
	DistanceGradient,
	/// <summary>
	/// Defines that you go to preserve the vertex color from edit to edit. This is
	/// useful in highly customized implementations, where you do not want or need
	/// to engage with the terrain coloring.
	/// </summary>
	PreserveVertColor,
};

/// <summary>
/// Controls how the mesh fills at the end of the terrain.
/// </summary>
public enum Ferr2DT_FillMode {
	/// <summary>
	/// This assumes that the last terrain segment is just a break in the
	/// middle of the terrain, not an ending. The mesh will connect to the
	/// first node to fill in the windup, to keep the mesh closed - not
	/// leaving any holes in the terrain.
	/// </summary>
	Closed,
	/// <summary>
	/// This generates a full gap in the middle of the mesh, with no connecting
	/// material. This is a skirt type, like an underwater sheet of terrain.
	/// </summary>
	Skirt,
	/// <summary>
	/// No fill is generated at the last segment, this is an edge style texture.
	/// </summary>
	None,
	
	/// <summary>
	/// This flips the material so that the front-facing direction is facing the
	/// inside of the shapes volume. This uses the same fill as Closed.
	/// </summary>
	InvertedClosed,
	/// <summary>
	/// This mode will fill within the same transform, connecting the first and
	/// last vertices with fill. No terrain will be generated for this shape.
	/// </summary>
	FillOnlyClosed,
	/// <summary>
	/// This mode will fill within the same transform, connecting the first and
	/// last vertexes with fill. No vertexes will be added to the mesh to
	/// accomplish this.
	/// </summary>
	FillOnlySkirt
};

/// <summary>
/// Specifies the drawing direction of a terrain edit. Use this to control
/// the directionality of the graphical aspect of the terrain, and also the
/// directionality of the physics edges.
/// </summary>
public enum Ferr2DT_TerrainDirection : int {
	/// <summary>
	/// Topside collision detection, with the graphical parts all facing up too.
	/// </summary>
	Top = 0,
	/// <summary>
	/// Leftside collision detection, with the graphical parts all facing left.
	/// </summary>
	Left = 1,
	/// <summary>
	/// Rightside collision detection, with the graphical parts all facing right.
	/// </summary>
	Right = 2,
	/// <summary>
	/// Bottomside collision detection, with the graphical parts all facing down.
	/// </summary>
	Bottom = 3,
	/// <summary>
	/// This is only used when your transform is flipped in a DT-Edit, and you
	/// want the game-information direction of the terrain to match the transform
	/// flip as well.
	/// </summary>
	None = 100,
};
