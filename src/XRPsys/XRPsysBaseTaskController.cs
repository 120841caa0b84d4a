/*
 * XRPsys controller type with no members beyond GeneralTaskController.
 */
using EFMat;
using JALVOTIA.Core;
using TaskPattern;
using MURI.Images;

namespace XRPsys
{
    public class XRPsysBaseTaskController : GeneralTaskController
    {

    }
}
