/// <summary>
/// Plain float holders for parsed config: CameraFloatData fills ConfigDataSport.cameraData, and
/// PhoneData is held by ConfigDataSport.phoneData.
/// </summary>
public class CameraFloatData
{
    public float px;
    public float py;
    public float pz;

    public float ax;
    public float ay;
    public float az;

    public float cz;
}

/// <summary>
/// Holds a position (px, py, pz) and a rotation (rx, ry, rz) as separate floats.
/// </summary>
public class PhoneData
{
    public float px;
    public float py;
    public float pz;

    public float rx;
    public float ry;
    public float rz;
}
