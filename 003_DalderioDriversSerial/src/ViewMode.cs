namespace Dalderio.Drivers.Serial
{
}
