<?xml version="1.0" encoding="utf-8"?>
<!-- Variable Rate Summary Report: the shared page of Master.xsl with this report's title; the header and footer are the files listed beside it. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:include href="Master.xsl"/>
  <xsl:include href="VariableRateSummaryHeader.xsl"/>
  <xsl:include href="VariableRateSummaryFooter.xsl"/>
  <xsl:variable name="title">Variable Rate Summary Report</xsl:variable>
</xsl:stylesheet>
