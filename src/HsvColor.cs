/// <summary>
/// A colour as hue in degrees, saturation and value, as HSVUtil builds it.
/// </summary>
public struct HsvColor {
    public double H;
    public double S;
    public double V;
}
