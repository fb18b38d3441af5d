/*
 * Error codes valued by position, x0000 as 0 through x0010 as 10.
 */
namespace BLDC_CTRL1.Enums
{
    enum ErrorCode
    {
        x0000,
        x0001,
        x0002,
        x0003,
        x0004,
        x0005,
        x0006,
        x0007,
        x0008,
        x0009,
        x0010
    }
}
