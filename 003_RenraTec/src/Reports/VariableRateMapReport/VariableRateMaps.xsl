<?xml version="1.0" encoding="utf-8"?>
<!-- Variable Rate Maps: the shared page of Master.xsl with this report's title; the header and footer are the files listed beside it. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:include href="Master.xsl"/>
  <xsl:include href="VariableRateMapsHeader.xsl"/>
  <xsl:include href="VariableRateMapsFooter.xsl"/>
  <xsl:include href="VariableRateMapsFungicide.xsl"/>
  <xsl:include href="VariableRateMapsSoilTests.xsl"/>
  <xsl:variable name="title">Variable Rate Maps</xsl:variable>
</xsl:stylesheet>
