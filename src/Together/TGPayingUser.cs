namespace Together{
    /// <summary>
    /// Enum ranking payers from non-paying through small and medium to large payment.
    /// </summary>
    public enum TGPayingUser{
        TGNonPayingUser,
        TGSmallPaymentUser,
        TGMediumPaymentUser,
        TGLargePaymentUser
    }
}
