<?xml version="1.0" encoding="utf-8"?>
<!-- Soil Sampling Prefix-Farm Report: the shared page of Master.xsl with this report's title; the header and footer are the files listed beside it. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:include href="Master.xsl"/>
  <xsl:include href="Header.xsl"/>
  <xsl:include href="Footer.xsl"/>
  <xsl:variable name="title">Soil Sampling Prefix-Farm Report</xsl:variable>
</xsl:stylesheet>
