/*
 * Exception whose fixed message says the imaging library's stereo dataset isn't created or loaded
 * yet.
 */
using System;

namespace Zalvalix.Service.DistoStereo
{
    public class DatasetNotReadyException : Exception
    {
        public DatasetNotReadyException() : base("The imaging library has not yet created or loaded the stereo dataset.")
        {

        }
    }
}
