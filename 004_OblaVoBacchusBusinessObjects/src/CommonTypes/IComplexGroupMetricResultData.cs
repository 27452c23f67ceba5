namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{

}
