/*
 * Defines application exceptions whose messages are localized resource templates filled with the
 * offending label or folder name through String.Format. frmOption creates the duplicate ones
 * during validation and passes them to SetError, and LicenseBase.Check throws
 * LicenseExpiredException.
 */
using System;

namespace LibGoogleTool
{
    public class GoogleLabelNotFoundException : ApplicationException
    {
        public GoogleLabelNotFoundException(string name)
            : base(String.Format(Properties.Resources.msg_GoogleLabelNotFound, name))
        {
        }
    }

    public class GoogleLabelDuplicatedException : ApplicationException
    {
        public GoogleLabelDuplicatedException(string name)
            : base(String.Format(Properties.Resources.msg_GoogleLabelDuplicated, name))
        {
        }
    }

    public class OtulookLabelNotFoundException : ApplicationException
    {
        public OtulookLabelNotFoundException(string name)
            : base(String.Format(Properties.Resources.msg_OutlookLabelNotFound, name))
        {
        }
    }

    public class OtulookLabelDuplicatedException : ApplicationException
    {
        public OtulookLabelDuplicatedException(string name)
            : base(String.Format(Properties.Resources.msg_OutlookLabelDuplicated, name))
        {
        }
    }

    /// <summary>
    /// Carries no message of its own; Check throws it when neither the stored nor the entered key
    /// matches and the trial has run out.
    /// </summary>
    public class LicenseExpiredException : ApplicationException
    {
    }
}
