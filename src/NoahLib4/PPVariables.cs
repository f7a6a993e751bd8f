namespace NoahL
{
    /// <summary>
    /// P&P string variables of the license file
    /// </summary>
    enum PP_VAR_CHAR
    {
        VAR_COMPANY = 1,
        VAR_FIRST_NAME,
        VAR_LAST_NAME,
        VAR_ADDRESS1,
        VAR_ADDRESS2,
        VAR_CITY,
        VAR_PROVINCE,
        VAR_ZIP,
        VAR_COUNTRY,
        VAR_PHONE,
        VAR_FAX,
        VAR_EMAIL,
        VAR_EXPIRE_TYPE,
        VAR_HARDWARE_INFO
    }

    /// <summary>
    /// P&P numeric variables of the license file
    /// </summary>
    enum PP_VAR_NUM
    {
        VAR_SERIAL_NUMBER = 1,
        VAR_LICENSE_TYPE,
        VAR_MAX_USERS,
        VAR_MANUFACTURER_ID,
        VAR_SALES_PERSON_ID
    }

    /// <summary>
    /// P&P date variables of the license file
    /// </summary>
    enum PP_VAR_DATE
    {
        VAR_EXP_DATE_SOFT = 1,
        VAR_EXP_DATE_HARD
    }
}
